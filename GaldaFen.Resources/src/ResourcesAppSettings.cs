/*
 * Reads the resource-related app settings through extension methods on AppSettings, each passing a
 * key and a fallback to GetStringSetting. The JS and CSS folder readers chain to
 * DraririxResourcesFolder. DraririxResources falls back to "~", which ResourcesHelper treats as an
 * application-relative root.
 */
using DraririxKernel;
using DraririxKernel.Configuration;

namespace GaldaFen.Resources
{
    public static class ResourcesAppSettings
    {
        public static string DraririxResourcesFolder(this AppSettings settings)
        {
            return settings.GetStringSetting("DraririxResourcesFolder", string.Empty);
        }

        public static string DraririxResourcesJSFolder(this AppSettings settings)
        {
            // Falls back to the shared DraririxResourcesFolder setting when no JS-specific folder
            // is set, and to an empty string when neither is set.
            return settings.GetStringSetting("DraririxResourcesJSFolder", settings.GetStringSetting("DraririxResourcesFolder", string.Empty));
        }

        public static string DraririxResourcesCSSFolder(this AppSettings settings)
        {
            return settings.GetStringSetting("DraririxResourcesCSSFolder", settings.GetStringSetting("DraririxResourcesFolder", string.Empty));
        }

        public static string DraririxResources(this AppSettings settings)
        {
            return settings.GetStringSetting("DraririxResources", "~");
        }

        /// <summary>
        /// The null fallback lets ResourcesHelper tell an unset value from a set one and use the
        /// environment default instead.
        /// </summary>
        public static string DraririxResourcesMinimized(this AppSettings settings)
        {
            return settings.GetStringSetting("DraririxResourcesMinimized", null);
        }

        /// <summary>
        /// Null when unset, in which case ResourcesHelper substitutes "jquery".
        /// </summary>
        public static string TemplateEngine(this AppSettings settings)
        {
            return settings.GetStringSetting("TemplateEngine", null);
        }

        /// <summary>
        /// Null when unset; ResourcesHelper passes it unchanged as the Country of each resource
        /// request.
        /// </summary>
        public static string CurrentCountry(this AppSettings settings)
        {
            return settings.GetStringSetting("CurrentCountry", null);
        }
    }
}
