/*
 * Selects between script and stylesheet handling for a resource request.
 */
namespace GaldaFen.Resources
{
    public enum ResourceType
    {
        Javascript,
        Css,
    }
}
