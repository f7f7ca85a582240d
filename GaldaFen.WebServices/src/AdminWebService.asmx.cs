/*
 * Wraps named calls to a remote admin service. Each method turns its string parameters into an
 * object dictionary, builds a request with the base class's CreateRequest, and reads the reply
 * with ParseResponse. The methods differ in how they report failure. The untyped MethodCall always
 * returns something, using an anonymous Result/Message object when the call fails. The generic
 * MethodCall lets exceptions escape and can return null. Lookup always returns an AjaxListResult,
 * replacing any failed or missing reply with an error result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using DraririxKernel.Web.Communication;
using DraririxKernel.Web.Services;

using System.Web.Script.Serialization;
using System.Web.Script.Services;

namespace GaldaFen.WebServices
{
    /// <summary>
    /// GaldaFen - Admin
    /// </summary>     
    [WebService(Namespace = "http://admin.shop.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ScriptService]
    public class AdminWebService : BaseWebService
    {
        public AdminWebService(string url)
            : base(url)
        { }

        public Object MethodCall(String method, Dictionary<String, String> parameters)
        {
            try
            {
                // ToDictionary throws when parameters is null; here that exception is caught below
                // and returned as an error object.
                var paras = parameters.ToDictionary(e => e.Key, e => (object)e.Value);
                var req = CreateRequest(method, paras);

                // A null parse result is replaced by an anonymous object with Result false, so
                // callers always get a non-null Object back.
                return ParseResponse<Object>(req) ?? new { Result = false, Message = "Error" };
            }
            catch (Exception e)
            {
                // Failures while converting, building or parsing are reported in the same
                // anonymous Result/Message shape, using the exception's message.
                return new
                {
                    Result = false,
                    Message = e.Message,
                };
            }
        }

        /// <summary>
        /// This overload has no try/catch, so exceptions reach the caller, and a null from
        /// ParseResponse is returned as is.
        /// </summary>
        public T MethodCall<T>(String method, Dictionary<String, String> parameters) where T : class
        {
            var paras = parameters.ToDictionary(e => e.Key, e => (object)e.Value);
            var req = CreateRequest(method, paras);

            return ParseResponse<T>(req);
        }

        public AjaxListResult<SelectOption> Lookup(String method, String text, Dictionary<string, string> paras)
        {
            try
            {
                // Unlike MethodCall, a null paras is accepted here and treated as empty.
                var dic = (paras == null) ? new Dictionary<string, object>() : paras.ToDictionary(e => e.Key, e => (object)e.Value);

                // Dictionary.Add throws if the caller already passed "searchText" or "limit"; the
                // catch below turns that into an error result.
                dic.Add("searchText", text);
                dic.Add("limit", 10);

                HttpWebRequest req = CreateRequest(method, dic);

                // A null reply becomes an empty result whose Result is false by default, so it
                // falls into the error branch below.
                var ret = ParseResponse<AjaxListResult<SelectOption>>(req) ?? new AjaxListResult<SelectOption>();

                // A result with Result false, whether sent by the service or produced by a null
                // reply, is replaced by a fresh error whose message is "Error"; the service's own
                // message and list are dropped.
                return ret.Result ? ret : new AjaxListResult<SelectOption>
                {
                    Result = false,
                    Message = "Error",
                };
            }
            catch (Exception e)
            {
                var ret = new AjaxListResult<SelectOption>();
                ret.SetError(e);

                return ret;
            }
        }

        /// <summary>
        /// Text/value pair that Lookup returns as its list items.
        /// </summary>
        [Serializable]
        public class SelectOption
        {
            #region Properties

            public string Text
            {
                get;
                set;
            }

            public string Value
            {
                get;
                set;
            }

            #endregion
        }
    }
}
