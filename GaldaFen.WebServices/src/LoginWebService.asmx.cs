/*
 * Logs a staff member in by calling the remote "LoginStaff" method with the username and password.
 * It attaches a new CookieContainer to collect the cookies returned with the reply. The reply is
 * parsed as ApiValueResult<User>. Only when both Result and IsAuthenticated are true does it
 * return a successful LoginStatus with the user's ID, name and those cookies. In every other case
 * only the reply's message is passed back.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using DraririxKernel.Web.Communication;
using DraririxKernel.Web.Services;

using DraririxKernel.Authentication;

using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Net;

namespace GaldaFen.WebServices
{
    /// <summary>
    /// GaldaFen - Login
    /// </summary>    
    [ScriptService]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]    
    [WebService(Namespace = "http://login.shop.example/")]
    public class LoginWebService : BaseWebService
    {
        public LoginWebService(string url)
            : base(url)
        { }

        public LoginStatus Login(String username, String password)
        {
            var parameters = new Dictionary<String, Object> { { "username", username }, { "password", password } };
            HttpWebRequest req = CreateRequest("LoginStaff", parameters);

            // Set before the request is parsed, so cookies sent back with the response are stored
            // here and can be read below.
            req.CookieContainer = new CookieContainer();

            var ret = ParseResponse<ApiValueResult<User>>(req) ?? new ApiValueResult<User>();
            // Reads the cookies stored for this service's base Url.
            var setcookies = req.CookieContainer.GetCookies(new Uri(Url));

            if (ret.Result && ret.IsAuthenticated)
            {
                return new LoginStatus
                {
                    UserID = ret.Value.ID,
                    FullName = ret.Value.FullName,
                    Success = true,
                    Cookies = setcookies
                };
            }

            // A missing reply, a failed result or an unauthenticated one ends here, with only the
            // message copied.
            return new LoginStatus { Message = ret.Message };
        }
    }

    /// <summary>
    /// Shape of the Value in the login reply; only the ID and full name are read.
    /// </summary>
    internal class User
    {
        public Guid ID
        {
            get;
            set;
        }

        public String FullName
        {
            get;
            set;
        }
    }
    
}
