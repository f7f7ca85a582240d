/*
 * Razor helpers that write resource references into pages. IncludeResources builds a key from the
 * controller and compiled view names. It passes that key to ResourcesHelper along with the
 * partial-view list kept by BaseController, the master name, an optional section and the fixed
 * "EN" value, and gets back the CSS or JavaScript tags. The single-file helpers fill a tag
 * template with an include URL from a chosen folder.
 */
using DraririxKernel.Extensions;
using DraririxKernel.Web.MVC;
using GaldaFen.Resources;
using System.Web;
using System.Web.Mvc;

namespace GaldaFen.Web.MVC
{
    public static class HtmlHelperExtensions
    {
        public static HtmlString IncludeResources(this HtmlHelper helper, ResourceType resourceType, string section)
        {
            // For example, controller "Orders" and compiled view "Index" give "Orders/Index".
            string view = string.Format("{0}/{1}", helper.ViewContext.RouteData.Values["controller"], helper.ViewContext.View.GetCompiledViewName());
            
            // The partial list comes from the current view's ViewData. In a child action,
            // BaseController writes to the parent's ViewData instead, so the page-level call sees
            // those names.
            return ResourcesHelper.ResourcesString(resourceType, view, helper.ViewContext.ViewData.GetPartialViewList(), helper.GetViewMasterName(), section, "EN");
        }

        public static HtmlString IncludeCssResources(this HtmlHelper helper, string section)
        {
            return helper.IncludeResources(ResourceType.Css, section);
        }

        /// <summary>
        /// A null section is passed through unchanged to ResourcesHelper. The JavaScript overload
        /// below does the same.
        /// </summary>
        public static HtmlString IncludeCssResources(this HtmlHelper helper)
        {
            return helper.IncludeCssResources(null);
        }

        public static HtmlString IncludeJSResources(this HtmlHelper helper)
        {
            return helper.IncludeJSResources(null);
        }

        public static HtmlString IncludeJSResources(this HtmlHelper helper, string section)
        {
            return helper.IncludeResources(ResourceType.Javascript, section);
        }

        public static HtmlString IncludeJS(this HtmlHelper helper, string fileName)
        {
            return helper.HtmlString(fileName, WebResourcesHelper.ScriptBody, WebResourcesHelper.ScriptsFolder);
        }

        public static HtmlString PageJS(this HtmlHelper helper, string fileName)
        {
            // Page scripts live in a "Pages" subfolder of the libs folder, not in the scripts
            // folder that IncludeJS uses.
            return helper.HtmlString(fileName, WebResourcesHelper.ScriptBody, WebResourcesHelper.LibsFolder + "/Pages");
        }

        public static HtmlString IncludeLib(this HtmlHelper helper, string fileName)
        {
            return helper.HtmlString(fileName, WebResourcesHelper.ScriptBody, WebResourcesHelper.LibsFolder);
        }

        public static HtmlString IncludeCss(this HtmlHelper helper, string fileName)
        {
            return helper.HtmlString(fileName, WebResourcesHelper.CssBody, WebResourcesHelper.CssFolder);
        }

        public static HtmlString ImageUrl(this HtmlHelper helper, string fileName)
        {
            // The "{0}" template returns just the URL with no surrounding tag, so the result can
            // be placed inside an attribute such as an image src.
            return helper.HtmlString(fileName, "{0}", WebResourcesHelper.ImgsFolder);
        }

        /// <summary>
        /// The template is passed to F with the URL built by IncludeUrl for the given folder. The
        /// output goes through Raw, so the tag markup is not HTML-encoded.
        /// </summary>
        private static HtmlString HtmlString(this HtmlHelper helper, string fileName, string script, string folder)
        {
            return (HtmlString)helper.Raw(
                script.F(WebResourcesHelper.IncludeUrl(helper, fileName, folder)));

        }
    }
}
