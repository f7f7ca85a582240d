/*
 * Carries the inputs for one resource request and derives from its ResourceType the output folder
 * and the HTML tag format, treating any value other than Javascript as CSS. PagePath joins that
 * folder with the configured resources folder and Page, and ResourcesHelper reads these properties
 * when it builds its request and its tags.
 */
using System.Collections.Generic;

namespace GaldaFen.Resources
{
    public class ResourceParameters
    {
        public ResourceType ResourceType;
        public string Page;
        public string MasterPage;
        public string Section;
        public List<string> PartialViewList;
        /// <summary>
        /// Read from the app settings on every access rather than stored in the instance.
        /// </summary>
        private static string SiteName { get { return ResourcesAppSettings.DraririxResourcesFolder(DraririxKernel.DraririxConfig.AppSettings); } }
        public string Language;
        public ResourceParameters()
        {
            // Only the parameterless constructor sets this default, and an object initializer may
            // still override it.
            Language = "EN";
        }

        public string Folder
        {
            get
            {
                switch (ResourceType)
                {

                    case ResourceType.Javascript:
                        return "js";
                    case ResourceType.Css:
                    default:
                        return "css";
                }
            }
        }

        public string InsertScriptFormat
        {
            get
            {
                switch (ResourceType)
                {

                    case ResourceType.Javascript:
                        return WebResourcesHelper.ScriptBody;
                    case ResourceType.Css:
                    default:
                        return WebResourcesHelper.CssBody;
                }
            }
        }

        /// <summary>
        /// SiteName comes from DraririxResourcesFolder, not the JS/CSS-specific folders. With the
        /// example values Folder "js", site "shop" and Page "home", this gives "js/shop/home". An
        /// empty site yields "js//home".
        /// </summary>
        public string PagePath
        {
            get
            {
                return string.Format("{0}/{1}/{2}", Folder, SiteName, Page);
            }
        }
    }
}
