/*
 * Signs users in to the site through the login service given to the base controller, which gets
 * its URL from configuration. A failed check shows the service's message on the login view. A
 * successful one writes the user into an encrypted forms ticket cookie, copies the service's own
 * cookies onto the response and keeps the user in the session before redirecting.
 */
using System;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using DraririxKernel;
using DraririxKernel.Web.Cookies;
using DraririxKernel.Web.Session;
using GaldaFen.Authentication;
using GaldaFen.Web.MVC;
using Newtonsoft.Json;

namespace GaldaFen.Site.Controllers
{
    public class AuthenticationController : AuthenticationBaseController
    {
        public AuthenticationController()
            : base(new EllavanLoginService(new RequestCookies()) { Url = DraririxConfig.AppSettings.LoginServiceUrl() }, new HttpSession())
        {
        }

        public override ActionResult Index()
        {
            return View("Index");
        }

        public override ActionResult Login(string username, string password, string returnUrl)
        {
            var status = _loginService.Login(username, password);
            if (!status.Success)
            {
                ViewBag.Message = status.Message;
                return View("Index");
            }

            // The ticket carries the user for BaseController and EllavanLoginService.CurrentUserID.
            var user = new UserLoginData { Fullname = status.FullName, Login = username, UserID = status.UserID.ToString() };
            // The ticket expires after the forms timeout counted from now and is not persistent;
            // the cookie below sets no Expires either, so it ends with the browser session.
            var ticket = new FormsAuthenticationTicket(1, username, DateTime.Now, DateTime.Now.Add(FormsAuthentication.Timeout), false, JsonConvert.SerializeObject(user));
            Response.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket)) { HttpOnly = true, Secure = FormsAuthentication.RequireSSL, Path = FormsAuthentication.FormsCookiePath });
            // Each cookie the login service returned is reissued on the root path with only its
            // name and value, so it goes with every request to this site.
            foreach (Cookie cookie in status.Cookies)
            {
                Response.Cookies.Add(new HttpCookie(cookie.Name, cookie.Value) { Path = "/" });
            }
            _session["User"] = user;

            // Only a local returnUrl is followed, so signing in never redirects to another site; a
            // null, empty or external value leads to Home's Index instead.
            return Url.IsLocalUrl(returnUrl) ? (ActionResult)Redirect(returnUrl) : RedirectToAction("Index", "Home");
        }

        public override ActionResult FormLogin(FormCollection collection)
        {
            return Login(collection["username"], collection["password"], collection["returnUrl"]);
        }
    }
}
