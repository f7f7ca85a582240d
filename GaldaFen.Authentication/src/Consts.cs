/*
 * Defines the session key name used for user permissions.
 */
namespace GaldaFen.Authentication
{
    public class Consts
    {
        public class SessionKeys
        {
            public const string UserPermissions = "UserPermissionKey";
        }
    }
}
