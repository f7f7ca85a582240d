// Stand-in for the login service, which can't be had: checks users against data.json.
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace GaldaFen.StandIn.Services
{
    internal static class LoginService
    {
        /// <summary>
        /// LoginStaff: on the right password the user's ID and full name, and a UserID cookie.
        /// </summary>
        public static void Handle(HttpListenerContext context, string method, string body, JObject data)
        {
            if (method != "LoginStaff")
            {
                Program.Reply(context, new { Result = false, Message = "Unknown method: " + method });
                return;
            }

            var request = JObject.Parse(body);
            var user = data["users"].FirstOrDefault(u => (string)u["username"] == (string)request["username"] && (string)u["password"] == (string)request["password"]);
            if (user == null)
            {
                Program.Reply(context, new { Result = false, IsAuthenticated = false, Message = "Wrong username or password." });
                return;
            }

            context.Response.Headers.Add("Set-Cookie", "UserID=" + user["id"] + "; Path=/");
            Program.Reply(context, new { Result = true, IsAuthenticated = true, Message = string.Empty, Value = new { ID = user["id"], FullName = user["fullName"] } });
        }
    }
}
