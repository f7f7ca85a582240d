/*
 * Checks where EllavanLoginService finds the current user: the forms ticket's user data comes
 * before a UserID cookie, the cookie alone is enough, and with neither it throws. TicketCookie
 * starts a web context before encrypting the ticket, and the test then restarts the context with
 * the cookies to send.
 */
using System;
using System.Web;
using System.Web.Security;
using DraririxKernel.Web.Cookies;
using GaldaFen.Authentication;
using Newtonsoft.Json;
using Xunit;

namespace GaldaFen.Tests
{
    public class AuthenticationTests
    {
        private static readonly Guid UserID = new Guid("5a0c2d4e-1b3f-4a6c-8d9e-0f1a2b3c4d5e");

        internal static HttpCookie TicketCookie(UserLoginData userData, string name = "alice")
        {
            var ticket = new FormsAuthenticationTicket(1, name, DateTime.Now, DateTime.Now.AddHours(1), false, userData == null ? string.Empty : JsonConvert.SerializeObject(userData));
            WebContext.Start();
            return new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket));
        }

        [Fact]
        public void CurrentUserComesFromTheTicketThenTheCookieElseIsRefused()
        {
            var fromTicket = TicketCookie(new UserLoginData { UserID = UserID.ToString() });
            // The UserID cookie holds a different, random ID, so passing shows the ticket is read
            // first.
            WebContext.Start(fromTicket, new HttpCookie("UserID", Guid.NewGuid().ToString()));
            Assert.Equal(UserID, new EllavanLoginService(new RequestCookies()).CurrentUserID);

            WebContext.Start(new HttpCookie("UserID", UserID.ToString()));
            Assert.Equal(UserID, new EllavanLoginService(new RequestCookies()).CurrentUserID);

            WebContext.Start();
            var error = Assert.Throws<Exception>(() => new EllavanLoginService(new RequestCookies()).CurrentUserID);
            Assert.StartsWith("User is not identified", error.Message);
        }
    }
}
