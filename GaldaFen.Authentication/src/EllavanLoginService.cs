/*
 * Identifies the current user from the forms authentication ticket or, failing that, a plain
 * UserID cookie, and passes logins to a LoginWebService built from Url.
 */
using System;
using System.Web;
using System.Web.Security;
using DraririxKernel.Authentication;
using DraririxKernel.Extensions;
using DraririxKernel.Web.Cookies;
using GaldaFen.WebServices;

namespace GaldaFen.Authentication
{
    public class EllavanLoginService : ILoginService
    {
        private const string CookieName = "UserID";
        private readonly ICookies _cookies;

        /// <summary>
        /// Set this before calling Login, because each call creates a new web service client from
        /// it.
        /// </summary>
        public string Url { get; set; }

        public EllavanLoginService(ICookies cookies)
        {
            _cookies = cookies;
        }

        public Guid CurrentUserID
        {
            get
            {
                // The ticket's user data wins, and the UserID cookie is read only when the ticket
                // gives no ID.
                string userID = null;
                var authCookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
                if(authCookie != null)
                {
                    var ticket = FormsAuthentication.Decrypt(authCookie.Value);
                    if(ticket != null && !string.IsNullOrEmpty(ticket.UserData))
                    {
                        var userData = ticket.UserData.DeserializeFromJson<UserLoginData>();
                        userID = userData.UserID;
                    }
                }
                if(string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(_cookies[CookieName]))
                {
                    userID = _cookies[CookieName];
                }

                if(string.IsNullOrEmpty(userID))
                {
                    // Thrown when neither source yields an ID, so callers must handle requests
                    // with no logged-in user.
                    throw new Exception("User is not identified. Please log in into the system.");
                }
                                  
                // A value that is not a valid GUID makes this constructor throw.
                return new Guid(userID);
            }
        }
      
        
        public LoginStatus Login(string username, string password)
        {
            var service = new LoginWebService(Url);
            return service.Login(username, password);
        }
    }
}
