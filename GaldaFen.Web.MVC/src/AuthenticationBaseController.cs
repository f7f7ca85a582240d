/*
 * Base for the controllers that sign users in. Subclasses supply the sign-in page and the two
 * posted login actions, and get a login service and a session through the constructor. The shared
 * LogOff action ends a forms-authentication sign-in.
 */
using DraririxKernel.Authentication;
using DraririxKernel.Web.MVC;
using DraririxKernel.Web.Security;
using DraririxKernel.Web.Session;
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace GaldaFen.Web.MVC
{
    [HttpsRequired(RequireSecure = true)]
    public abstract class AuthenticationBaseController : BaseController
    {
        protected readonly ILoginService _loginService;

        protected readonly ISession _session;

        /// <summary>
        /// Both dependencies are only stored here, in read-only fields, for the subclasses' login
        /// actions to use.
        /// </summary>
        protected AuthenticationBaseController(ILoginService loginService, ISession session)
        {
            _loginService = loginService;
            _session = session;
        }

        /// <summary>
        /// Marked anonymous because BaseController requires authorization on every action, and the
        /// sign-in page has to be reachable before anyone is signed in.
        /// </summary>
        [AllowAnonymous]
        public abstract ActionResult Index();

        [HttpPost]
        [HttpsRequired]
        [ValidateAntiForgeryToken]
        [AllowAnonymous]
        public abstract ActionResult Login(string username, string password, string returnUrl);

        [HttpsRequired]
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AllowAnonymous]
        public abstract ActionResult FormLogin(FormCollection collection);

        /// <summary>
        /// LogOff has no AllowAnonymous, so it keeps the authorization requirement inherited from
        /// BaseController.
        /// </summary>
        public ActionResult LogOff()
        {
            if (User.Identity.IsAuthenticated)
            {
                FormsAuthentication.SignOut();
            }

            // This is the only return path, so users land on the Authentication controller's Index
            // page whether or not a sign-out happened.
            return RedirectToAction("Index", "Authentication");
        }
    }
}
