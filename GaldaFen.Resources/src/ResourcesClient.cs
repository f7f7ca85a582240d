using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using DraririxKernel.Services.Clients.WebAPI;

namespace Galdafen.Resources.Client
{
    /// <summary>
    /// Asks the resources service which files a page needs.
    /// </summary>
    public class ResourcesClient
    {
        private readonly string _url;

        public ResourcesClient(string url)
        {
            _url = url;
        }

        /// <summary>
        /// Posts the content info to {url}/{path}, such as ".../js/shop/Home/Index". An
        /// app-relative url, such as "~", is on the current request's site.
        /// </summary>
        public ResponseContentInfo GetResourcesInfo(string path, RequestContentInfo contentInfo)
        {
            var url = VirtualPathUtility.IsAppRelative(_url) ? new Uri(HttpContext.Current.Request.Url, VirtualPathUtility.ToAbsolute(_url)).ToString() : _url;
            using (var client = new HttpClient { BaseAddress = new Uri(url.TrimEnd('/') + "/") })
            {
                return client.Post<ResponseContentInfo>(path, contentInfo);
            }
        }
    }

    public class RequestContentInfo
    {
        public List<string> Controls { get; set; }
        public string Country { get; set; }
        public bool Minimized { get; set; }
        public string TemplateEngine { get; set; }
        public string MasterPage { get; set; }
        public string Section { get; set; }
        public string Language { get; set; }
    }

    public class ResponseContentInfo
    {
        public List<string> Urls { get; set; }
    }
}
