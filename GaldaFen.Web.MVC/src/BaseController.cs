/*
 * Base controller that requires authorization for its actions. Before each action it reads the
 * forms-authentication cookie, decrypts the ticket and puts a display name into ViewBag.Username.
 * It also records the name of each partial view rendered through PartialView(string, object), so
 * that IncludeResources can emit that partial's stylesheets and scripts along with the page.
 */
using DraririxKernel.Extensions;
using DraririxKernel.Web.MVC;
using DraririxKernel.Web.Session;
using GaldaFen.Authentication;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace GaldaFen.Web.MVC
{
    [Authorize]
    public class BaseController : Controller
    {
        
        /// <summary>
        /// If there is no cookie or no ticket, ViewBag.Username is left unset, so views must allow
        /// for it being missing.
        /// </summary>
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var authCookie = HttpContext.Request.Cookies[FormsAuthentication.FormsCookieName];

            if (authCookie != null)
            {
                var ticket = FormsAuthentication.Decrypt(authCookie.Value);
                if (ticket != null)
                {
                    // Non-empty UserData is read as JSON for a UserLoginData. Otherwise the
                    // ticket's own name is shown.
                    if (!string.IsNullOrEmpty(ticket.UserData))
                    {
                        UserLoginData userLoginData = ticket.UserData.DeserializeFromJson<UserLoginData>();
                        // Fullname is preferred and Login is the fallback. For example, an empty
                        // Fullname with Login "jdoe" shows "jdoe".
                        ViewBag.Username = string.IsNullOrEmpty(userLoginData.Fullname) ? 
                                            userLoginData.Login : userLoginData.Fullname;
                    }
                    else
                    {
                        ViewBag.Username = ticket.Name;
                    }
                    
                }
            }

            // The base call runs after ViewBag is filled, so the rest of the pipeline already sees
            // the name.
            base.OnActionExecuting(filterContext);
        }

        protected override PartialViewResult PartialView(string viewName, object model)
        {

            // The name is recorded on the parent action's ViewData so the page's resource helpers
            // include this partial's stylesheets and scripts; outside a child action, such as an
            // Ajax request, on this action's own.
            (this.ControllerContext.ParentActionViewContext?.ViewData ?? ViewData).GetPartialViewList().Add(viewName);

            // The name is recorded before the result is created, so it is already on the list when
            // the page later calls the resource helpers.
            return base.PartialView(viewName, model);
        }
    }
}
