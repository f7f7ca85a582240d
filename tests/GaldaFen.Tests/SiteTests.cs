/*
 * Exercises the site's controllers and MVC helpers in-process. Join attaches a ControllerContext
 * and a UrlHelper to a controller, much as MVC does before an action runs. WebContext.Start sets
 * HttpContext.Current to a fresh request with an in-process session and any given cookies, so each
 * test begins from its own request. The tests cover the signed-in name shown by HomeController,
 * resource tags joined from a child action into its parent page, file-versioned includes with a
 * country fallback, log-off, and sign-in, including its refusal on a non-secure POST.
 */
using System;
using System.Dynamic;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using GaldaFen.Authentication;
using GaldaFen.Site.Controllers;
using GaldaFen.Web.MVC;
using Newtonsoft.Json;
using Xunit;

namespace GaldaFen.Tests
{
    /// <summary>
    /// The site's controllers and the MVC parts, in-process as MVC joins them.
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// The RouteData defaults to empty. The UrlHelper is built from the same RequestContext, so
        /// actions that build URLs or redirects work.
        /// </summary>
        private static T Join<T>(T controller, HttpContextBase context, RouteData routeData = null) where T : Controller
        {
            controller.ControllerContext = new ControllerContext(context, routeData ?? new RouteData(), controller);
            controller.Url = new UrlHelper(controller.ControllerContext.RequestContext);
            return controller;
        }

        /// <summary>
        /// Runs the controller's action filter directly and reads the name it put into
        /// ViewBag.Username. The cast is needed because Controller implements IActionFilter
        /// explicitly.
        /// </summary>
        private static string SignedInName(HttpCookie ticket)
        {
            var controller = Join(new HomeController(), new HttpContextWrapper(WebContext.Start(ticket)));
            ((IActionFilter)controller).OnActionExecuting(new ActionExecutingContext());
            return controller.ViewBag.Username;
        }

        [Fact]
        public void SignedInNameIsTheFullnameElseTheLoginElseTheTicketsName()
        {
            // The order is Fullname, then Login when Fullname is empty, then the ticket's own name
            // when there is no user data.
            Assert.Equal("Alice Liddell", SignedInName(AuthenticationTests.TicketCookie(new UserLoginData { Fullname = "Alice Liddell", Login = "alice" })));
            Assert.Equal("bob", SignedInName(AuthenticationTests.TicketCookie(new UserLoginData { Fullname = string.Empty, Login = "bob" })));
            Assert.Equal("carol", SignedInName(AuthenticationTests.TicketCookie(null, "carol")));
        }

        [Fact]
        public void APartialViewsResourcesJoinThePages()
        {
            StandIn.Settings();
            var context = new HttpContextWrapper(WebContext.Start());
            var routeData = new RouteData();
            routeData.Values["controller"] = "Home";
            var page = new ViewContext { HttpContext = context, RouteData = routeData, ViewData = new ViewDataDictionary() };
            // The parent page is Home/Index, rendered through a RazorView, which is the context
            // the child action's resources are joined into.
            page.View = new RazorView(new ControllerContext(context, routeData, new HomeController()), "~/Views/Home/Index.cshtml", null, false, null);
            var childRoute = new RouteData();
            // The ParentActionViewContext data token is how MVC marks a child action; it points
            // Widget at the page above.
            childRoute.DataTokens["ParentActionViewContext"] = page;

            Join(new HomeController(), context, childRoute).Widget();
            // The page's own helper lists both its scripts and the ones the child Widget action
            // added.
            var scripts = new HtmlHelper(page, new ViewPage()).IncludeJSResources().ToHtmlString();

            Assert.Contains("src=\"" + StandIn.Url + "/resources/js/shop/Home/Index.min.js\"", scripts);
            Assert.Contains("src=\"" + StandIn.Url + "/resources/js/shop/Widget.min.js\"", scripts);

            // Asked for outside a page, as an Ajax request is, the partial view is still given.
            Assert.Equal("Widget", ((PartialViewResult)Join(new HomeController(), context).Widget()).ViewName);
        }

        [Fact]
        public void IncludesAreVersionedByTheFilesMD5AndFallBackToTheDefaultCountry()
        {
            // All three files hold the same content, "x", so all three carry the same v value. The
            // value changes only with the file's content.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var file in new[] { "Content/JS/versioned.js", "Content/DK/css/country.css", "Content/Default/css/fallback.css" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
                File.WriteAllText(Path.Combine(root, file), "x");
            }
            WebContext.Start();
            var helper = new HtmlHelper(new ViewContext(), new ViewPage { ViewData = new ViewDataDictionary() });
            dynamic denmark = new ExpandoObject();
            denmark.Code = "DK";
            // Location.Code "DK" selects Content/DK. fallback.css exists only under
            // Content/Default, so it is served from there.
            helper.ViewBag.Location = denmark;

            Assert.Equal("<script type=\"text/javascript\" src=\"/Content/JS/versioned.js?v=9dd4e461268c8034f5c8564e155c67a6\"></script>", helper.IncludeJS("versioned.js").ToHtmlString());
            Assert.Equal("<link rel=\"stylesheet\" href=\"/Content/DK/css/country.css?v=9dd4e461268c8034f5c8564e155c67a6\" />", helper.IncludeCss("country.css").ToHtmlString());
            Assert.Equal("<link rel=\"stylesheet\" href=\"/Content/Default/css/fallback.css?v=9dd4e461268c8034f5c8564e155c67a6\" />", helper.IncludeCss("fallback.css").ToHtmlString());
            // For a file that does not exist, the tag gets no v query; the path is built under
            // /Scripts.
            Assert.Equal("<script type=\"text/javascript\" src=\"/Scripts/missing.js\"></script>", helper.IncludeLib("missing.js").ToHtmlString());
        }

        [Fact]
        public void LogOffSignsOutAndGoesToTheSignInPage()
        {
            StandIn.Settings();
            var context = WebContext.Start();
            context.User = new GenericPrincipal(new GenericIdentity("alice"), new string[0]);

            // LogOff redirects to the sign-in page by route, not by URL.
            var result = (RedirectToRouteResult)Join(new AuthenticationController(), new HttpContextWrapper(context)).LogOff();

            Assert.Equal("Authentication/Index", result.RouteValues["controller"] + "/" + result.RouteValues["action"]);
            Assert.Contains(FormsAuthentication.FormsCookieName, context.Response.Cookies.AllKeys);
            // Sign-out shows as a forms cookie written with an expiry already past.
            Assert.True(context.Response.Cookies[FormsAuthentication.FormsCookieName].Expires < DateTime.Now);
        }

        /// <summary>
        /// Wraps the request so that it reports the POST method while the rest of the request,
        /// taken from WebContext.Start, is left as it is.
        /// </summary>
        private class PlainPost : HttpContextWrapper
        {
            private readonly HttpRequestBase _request;

            public PlainPost(HttpContext context) : base(context)
            {
                _request = new PostRequest(context.Request);
            }

            public override HttpRequestBase Request
            {
                get { return _request; }
            }

            private class PostRequest : HttpRequestWrapper
            {
                public PostRequest(HttpRequest request) : base(request)
                {
                }

                public override string HttpMethod
                {
                    get { return "POST"; }
                }
            }
        }

        [Fact]
        public void SignInOverPlainHttpIsRefused()
        {
            StandIn.Settings();
            var controller = Join(new AuthenticationController(), new PlainPost(WebContext.Start()));

            // The request is confirmed non-secure first, so the exception below comes from the
            // secure-connection requirement and not from some other cause.
            Assert.False(controller.Request.IsSecureConnection);
            // Going through ControllerActionInvoker runs the action's filters, which the direct
            // calls to Login in the next test skip.
            Assert.Throws<InvalidOperationException>(() => new ControllerActionInvoker().InvokeAction(controller.ControllerContext, "Login"));
        }

        [Fact]
        public void SignInSetsTheTicketCookiesAndSessionUserOrShowsTheMessage()
        {
            StandIn.Settings();
            var context = WebContext.Start();
            var controller = Join(new AuthenticationController(), new HttpContextWrapper(context));

            // A wrong password gives back the view with the service's message, and no forms cookie
            // is written.
            var refused = (ViewResult)controller.Login("alice", "looking-glass", "/Home/Measures");
            Assert.Equal("Wrong username or password.", refused.ViewBag.Message);
            Assert.DoesNotContain(FormsAuthentication.FormsCookieName, context.Response.Cookies.AllKeys);

            var signedIn = (RedirectResult)controller.Login("alice", "wonderland", "/Home/Measures");
            Assert.Equal("/Home/Measures", signedIn.Url);
            // The forms ticket is decrypted, and its UserData holds the user as JSON, which is
            // read back as a UserLoginData.
            var ticket = FormsAuthentication.Decrypt(context.Response.Cookies[FormsAuthentication.FormsCookieName].Value);
            var user = JsonConvert.DeserializeObject<UserLoginData>(ticket.UserData);
            Assert.Equal("alice", ticket.Name);
            Assert.Equal("Alice Liddell", user.Fullname);
            Assert.Equal("3f2b8c1e-7a4d-4e59-9b6a-2c1d0e8f7a65", context.Response.Cookies["UserID"].Value);
            // The same user is also put into Session["User"].
            Assert.Equal(user.UserID, ((UserLoginData)context.Session["User"]).UserID);

            // A return URL on another host is not followed; the result is a route redirect
            // instead.
            Assert.IsType<RedirectToRouteResult>(controller.Login("alice", "wonderland", "https://elsewhere.example/"));
        }
    }
}
