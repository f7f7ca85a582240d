/*
 * Adds an extension method that reads the login service URL from the "LoginServiceUrl" application
 * setting.
 */
using DraririxKernel.Configuration;

namespace GaldaFen.Authentication
{
    public static class GaldaFenAuthenticationAppSettings
    {
        public static string LoginServiceUrl(this AppSettings settings)
        {
            return settings.GetStringSetting("LoginServiceUrl");
        }
    }
}
