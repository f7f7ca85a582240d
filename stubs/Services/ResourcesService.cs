// Stand-in for the resources service, which can't be had: names the files a page needs.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GaldaFen.StandIn.Services
{
    internal static class ResourcesService
    {
        /// <summary>
        /// For a path such as js/shop/Home/Index: the master page's file, the page's, one per
        /// control, and for scripts the template engine's; ".min" before the extension when
        /// Minimized.
        /// </summary>
        public static object GetResourcesInfo(string path, string body)
        {
            var request = JObject.Parse(body);
            var segments = path.Split('/');
            var folder = segments[0] + "/" + (segments.Length > 1 ? segments[1] : string.Empty);
            var extension = ((bool)request["Minimized"] ? ".min." : ".") + segments[0];

            var urls = new List<string>();
            if (!string.IsNullOrEmpty((string)request["MasterPage"]))
            {
                urls.Add(folder + "/" + request["MasterPage"] + extension);
            }
            urls.Add(path + extension);
            foreach (var control in request["Controls"] ?? new JArray())
            {
                urls.Add(folder + "/" + control + extension);
            }
            if (segments[0] == "js")
            {
                urls.Add("js/templates/" + request["TemplateEngine"] + extension);
            }
            return new { Urls = urls };
        }
    }
}
