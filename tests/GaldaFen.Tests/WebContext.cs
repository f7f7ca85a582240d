using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Xunit;

// The tests share HttpContext.Current and the kernel's settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GaldaFen.Tests
{
    /// <summary>
    /// A request of this process's own, as ASP.NET would hand it to the parts.
    /// </summary>
    internal static class WebContext
    {
        static WebContext()
        {
            // Mono's FormsAuthentication needs these outside a host.
            AppDomain.CurrentDomain.SetData(".appDomain", "*");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        public static HttpContext Start(params HttpCookie[] cookies)
        {
            var context = new HttpContext(new HttpRequest(string.Empty, "https://localhost/", string.Empty), new HttpResponse(new StringWriter()));
            foreach (var cookie in cookies)
            {
                context.Request.Cookies.Add(cookie);
            }
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            return context;
        }
    }
}
