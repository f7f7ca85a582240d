// Stand-in for the DraririxKernel library, which can't be had: the sign-in contract.
using System;
using System.Net;

namespace DraririxKernel.Authentication
{
    public interface ILoginService
    {
        Guid CurrentUserID { get; }

        LoginStatus Login(string username, string password);
    }

    public class LoginStatus
    {
        public Guid UserID { get; set; }

        public string FullName { get; set; }

        public bool Success { get; set; }

        public CookieCollection Cookies { get; set; }

        public string Message { get; set; }
    }
}
