/*
 * Builds the HTML tags for a page's scripts or stylesheets by asking a ResourcesClient which URLs
 * to include. ResourceParameters go through GetResourcesInfo, which adds country, minimization and
 * template engine from the app settings. GetQueryString then turns each returned URL into a tag
 * using the parameters' format. Settings are read on every call, and no result is cached here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DraririxKernel;
using Galdafen.Resources.Client;

using System.Dynamic;
using System.Web;

namespace GaldaFen.Resources
{
    public static class ResourcesHelper
    {
        private static string DraririxResourcesVirtualPath { get { return ResourcesAppSettings.DraririxResources(DraririxConfig.AppSettings); } }

        private static string Country { get { return ResourcesAppSettings.CurrentCountry(DraririxConfig.AppSettings); } }

        /// <summary>
        /// Defaults to minimized outside development. A non-empty setting overrides this
        /// case-insensitively, so "Yes" or "1" give true, and any other text, such as "no" or "on",
        /// gives false.
        /// </summary>
        private static bool Minimized
        {
            get
            {
                bool isMinimized = !DraririxConfig.AppSettings.IsDevelopment;

                var settingMinimized = ResourcesAppSettings.DraririxResourcesMinimized(DraririxConfig.AppSettings);
                if (!string.IsNullOrEmpty(settingMinimized))
                    isMinimized = "true".Equals(settingMinimized.ToLowerInvariant())
                        || "1".Equals(settingMinimized.ToLowerInvariant())
                        || "yes".Equals(settingMinimized.ToLowerInvariant());

                return isMinimized;
            }
        }

        /// <summary>
        /// An empty or unset value gives "jquery"; any other value is lowercased, so "Handlebars"
        /// becomes "handlebars".
        /// </summary>
        private static string TemplateEngine
        {
            get
            {
                var te = ResourcesAppSettings.TemplateEngine(DraririxConfig.AppSettings);
                if (string.IsNullOrEmpty(te))
                {
                    return "jquery";
                }

                return te.ToLowerInvariant();
            }
        }

        public static HtmlString ResourcesString(ResourceParameters parameters)
        {
            return new HtmlString(GetQueryString(parameters));
        }

        /// <summary>
        /// Copies the arguments into ResourceParameters; partialViewList must not be null, since
        /// ToList throws ArgumentNullException on a null source.
        /// </summary>
        public static HtmlString ResourcesString(ResourceType resourceType, string page, IEnumerable<string> partialViewList, string masterPage, string section, string language = "EN")
        {
            var parameters = new ResourceParameters
                                 {
                                     ResourceType = resourceType,
                                     Section = section,
                                     PartialViewList = partialViewList.ToList(),
                                     Page = page,
                                     MasterPage = masterPage,
                                     Language = language
                                 };

            return ResourcesString(parameters);
        }

        private static ResponseContentInfo GetResourcesInfo(ResourceParameters parameters)
        {
            // A new client is built on each call with the configured virtual path.
            var client = new ResourcesClient(DraririxResourcesVirtualPath);

            // PagePath identifies the page; the partial views, master page, section and language
            // come from the caller, and the rest come from settings.
            return client.GetResourcesInfo(parameters.PagePath, new RequestContentInfo
            {
                Controls = parameters.PartialViewList,
                Country = Country,
                Minimized = Minimized,
                TemplateEngine = TemplateEngine,
                MasterPage = parameters.MasterPage,
                Section = parameters.Section,
                Language = parameters.Language
            });
        }

        private static string GetQueryString(ResourceParameters parameters)
        {
            var data = GetResourcesInfo(parameters);

            var sb = new StringBuilder();

            // Each returned URL is prefixed with the virtual path. With "~" and "js/a.js" this
            // gives "~/js/a.js", resolved against the application's root, such as "/js/a.js". Tags
            // are emitted in the order the service returns them, one per line.
            foreach (var file in data.Urls)
            {
                var url = string.Format("{0}/{1}", DraririxResourcesVirtualPath, file);
                // A URL that does not start with "~", such as a full external address, is written
                // unchanged.
                sb.AppendFormat(parameters.InsertScriptFormat, VirtualPathUtility.IsAppRelative(url) ? VirtualPathUtility.ToAbsolute(url) : url);
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
