// Stand-in for the admin service, which can't be had: its lookup lists come from data.json.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GaldaFen.StandIn.Services
{
    internal static class AdminService
    {
        /// <summary>
        /// A method named after a list answers its options whose Text contains searchText, case
        /// aside, at most limit of them.
        /// </summary>
        public static object Call(string method, string body, JObject data)
        {
            var list = data["lists"][method];
            if (list == null)
            {
                return new { Result = false, Message = "Unknown method: " + method };
            }

            var request = JObject.Parse(body);
            var text = (string)request["searchText"] ?? string.Empty;
            var options = list.Where(o => ((string)o["Text"]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            if (request["limit"] != null)
            {
                options = options.Take((int)request["limit"]);
            }
            return new { Result = true, Message = string.Empty, List = options.ToArray() };
        }
    }
}
