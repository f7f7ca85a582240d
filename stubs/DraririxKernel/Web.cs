// Stand-in for the DraririxKernel library, which can't be had: cookies, session, HTTPS filter,
// MVC view helpers and the results that web services answer with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.WebPages;

namespace DraririxKernel.Web.Cookies
{
    public interface ICookies
    {
        string this[string name] { get; }
    }

    /// <summary>
    /// The cookies of the current request.
    /// </summary>
    public class RequestCookies : ICookies
    {
        public string this[string name]
        {
            get
            {
                var cookie = HttpContext.Current.Request.Cookies[name];
                return cookie == null ? null : cookie.Value;
            }
        }
    }
}

namespace DraririxKernel.Web.Session
{
    public interface ISession
    {
        object this[string key] { get; set; }
    }

    /// <summary>
    /// The ASP.NET session of the current request.
    /// </summary>
    public class HttpSession : ISession
    {
        public object this[string key]
        {
            get { return HttpContext.Current.Session[key]; }
            set { HttpContext.Current.Session[key] = value; }
        }
    }
}

namespace DraririxKernel.Web.Security
{
    /// <summary>
    /// Refuses a request that is not on a secure connection, as RequireHttpsAttribute does, while
    /// RequireSecure is true.
    /// </summary>
    public class HttpsRequiredAttribute : RequireHttpsAttribute
    {
        public bool RequireSecure { get; set; } = true;

        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            if (RequireSecure)
            {
                base.OnAuthorization(filterContext);
            }
        }
    }
}

namespace DraririxKernel.Web.MVC
{
    public static class ViewExtensions
    {
        private const string PartialViewListKey = "__PartialViewList";

        /// <summary>
        /// The names of the partial views rendered into this view, kept in its ViewData.
        /// </summary>
        public static List<string> GetPartialViewList(this ViewDataDictionary viewData)
        {
            var list = viewData[PartialViewListKey] as List<string>;
            if (list == null)
            {
                list = new List<string>();
                viewData[PartialViewListKey] = list;
            }
            return list;
        }

        /// <summary>
        /// The view file's name without folder or extension, such as "Index".
        /// </summary>
        public static string GetCompiledViewName(this IView view)
        {
            var compiledView = view as BuildManagerCompiledView;
            return compiledView == null ? null : Path.GetFileNameWithoutExtension(compiledView.ViewPath);
        }

        /// <summary>
        /// The name of the layout or master page that the view renders in, or null.
        /// </summary>
        public static string GetViewMasterName(this HtmlHelper helper)
        {
            var page = helper.ViewDataContainer as WebPageBase;
            var view = helper.ViewContext.View as BuildManagerCompiledView;
            if (page == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(page.Layout))
            {
                return Path.GetFileNameWithoutExtension(page.Layout);
            }
            // Rendering inside the layout itself: the page is not the view.
            return view != null && page.VirtualPath != view.ViewPath ? Path.GetFileNameWithoutExtension(page.VirtualPath) : null;
        }
    }
}

namespace DraririxKernel.Web.Communication
{
    public interface ICommunicationResult
    {
        bool Result { get; set; }

        string Message { get; set; }
    }

    public interface IAuthenticatedResult
    {
        bool IsAuthenticated { get; set; }
    }

    public static class CommunicationResultExtensions
    {
        public static void SetError(this ICommunicationResult result, Exception exception)
        {
            result.SetError(exception.Message);
        }

        public static void SetError(this ICommunicationResult result, string message)
        {
            result.Result = false;
            result.Message = message;
        }
    }
}
