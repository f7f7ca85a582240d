using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Web;
using System.Web.SessionState;
using DraririxKernel;
using DraririxKernel.Configuration;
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

    /// <summary>
    /// The stand-in services, started once on a free loopback port.
    /// </summary>
    internal static class StandIn
    {
        public static readonly string Url = Start();

        private static string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            GaldaFen.StandIn.Services.Program.Start(port);
            return "http://127.0.0.1:" + port;
        }

        /// <summary>
        /// Puts the application's settings in place, the services' addresses among them.
        /// </summary>
        public static void Settings(params string[] namesAndValues)
        {
            var settings = new NameValueCollection
            {
                { "LoginServiceUrl", Url + "/login" },
                { "DraririxResources", Url + "/resources" },
                { "DraririxResourcesFolder", "shop" },
            };
            for (var i = 0; i < namesAndValues.Length; i += 2)
            {
                settings[namesAndValues[i]] = namesAndValues[i + 1];
            }
            DraririxConfig.AppSettings = new AppSettings(settings);
        }
    }
}
