/*
 * Defines the result envelopes that web calls return: a Result flag and a Message, with subclasses
 * that add a list or a single value. Every SuccessResult builds a fresh instance. Each Try/TryFill
 * factory starts from a success result, runs the delegate, and passes a thrown exception or a
 * missing delegate to SetError. The Api variants add IsAuthenticated, which falls back to whether
 * the current HTTP session holds a "User" entry. They run the delegate only when that flag is true
 * or the caller passes true for forceCheckAuthentication. The AddNewProperty extensions turn a
 * result into a dictionary through JavaScriptSerializer so an extra field can be added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Web.Services;
using DraririxKernel.Web.Communication;

namespace GaldaFen.WebServices
{
    #region Web Ajax Requests

    /// <summary>
    /// Base envelope: Result is the success flag and Message carries the error text.
    /// </summary>
    [Serializable]
    public class AjaxResult : ICommunicationResult
    {
        #region Properties

        public bool Result
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new object on every read, so a caller can change the one it gets without
        /// affecting others.
        /// </summary>
        public static AjaxResult SuccessResult
        {
            get
            {
                return new AjaxResult
                {
                    Result = true,
                    Message = String.Empty
                };
            }
        }

        /// <summary>
        /// Copies only the exception's message; a null e throws NullReferenceException.
        /// </summary>
        public static AjaxResult ErrorResult(Exception e)
        {
            return new AjaxResult
            {
                Result = false,
                Message = e.Message,
            };
        }

        /// <summary>
        /// Returns success unless the action throws, in which case the exception goes to SetError.
        /// A null action gives an error with the message "Function not defined." and nothing runs.
        /// </summary>
        public static AjaxResult Try(Action doFunction)
        {
            var ajxResult = SuccessResult;

            if (doFunction != null)
            {
                try
                {
                    doFunction();
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError("Function not defined.");
            }

            return ajxResult;
        }

        /// <summary>
        /// The action receives the result it will return, so it can set Result and Message itself;
        /// those changes are kept unless the action throws.
        /// </summary>
        public static AjaxResult Try(Action<AjaxResult> doFunction)
        {
            var ajxResult = SuccessResult;

            if (doFunction != null)
            {
                try
                {
                    doFunction(ajxResult);
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError("Function not defined.");
            }

            return ajxResult;
        }

        #endregion
    }

    [Serializable]
    public class AjaxListResult<T> : AjaxResult
    {
        /// <summary>
        /// Backing store for List; it is never replaced, only cleared and refilled.
        /// </summary>
        private readonly List<T> _internalList = new List<T>();

        #region Constructor


        #endregion

        #region Properties

        /// <summary>
        /// The getter returns a new array on each read, so changing that array does not change the
        /// result. The setter replaces the whole contents, and a null value just clears them.
        /// </summary>
        public T[] List
        {
            get
            {
                return _internalList.ToArray();
            }
            set
            {
                _internalList.Clear();

                if (value != null)
                {
                    _internalList.AddRange(value);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the base property so that AjaxListResult&lt;T&gt;.SuccessResult returns the list
        /// type, which TryFill needs in order to set List.
        /// </summary>
        public static new AjaxListResult<T> SuccessResult
        {
            get
            {
                return new AjaxListResult<T>
                {
                    Result = true,
                    Message = String.Empty
                };
            }
        }

        public void Add(T value)
        {
            _internalList.Add(value);
        }

        /// <summary>
        /// ToArray runs inside the try, so exceptions thrown while a lazy sequence is enumerated
        /// are caught as well.
        /// </summary>
        public static AjaxListResult<T> TryFill(Func<IEnumerable<T>> fillFunction)
        {
            var ajxResult = SuccessResult;

            if (fillFunction != null)
            {
                try
                {
                    ajxResult.List = fillFunction().ToArray();
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError("Fill function not defined.");
            }

            return ajxResult;
        }

        /// <summary>
        /// The delegate reports through a separate status object. Its list is kept only if the
        /// status still says success, and the status's Result and Message are then copied over.
        /// Example: the delegate sets Result false and Message "x" → the list stays empty, Result
        /// is false and Message is "x".
        /// </summary>
        public static AjaxListResult<T> TryFill(Func<AjaxResult, IEnumerable<T>> fillFunction)
        {
            var ajxResult = SuccessResult;

            if (fillFunction != null)
            {
                try
                {
                    var ajxStatus = AjaxResult.SuccessResult;
                    var list = fillFunction(ajxStatus).ToArray();

                    if (ajxStatus.Result)
                    {
                        ajxResult.List = list;
                    }

                    ajxResult.Result = ajxStatus.Result;
                    ajxResult.Message = ajxStatus.Message;
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError("Fill function not defined.");
            }

            return ajxResult;
        }

        #endregion
    }

    [Serializable]
    public class AjaxValueResult<T> : AjaxResult
    {
        #region Constructor

        #endregion

        #region Properties

        /// <summary>
        /// Payload of a value result; it stays default(T) when filling fails.
        /// </summary>
        public T Value
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public static new AjaxValueResult<T> SuccessResult
        {
            get
            {
                return new AjaxValueResult<T>
                {
                    Result = true,
                    Message = String.Empty
                };
            }
        }

        public static AjaxValueResult<T> TryFill(Func<T> fillFunction)
        {
            var ajxResult = SuccessResult;

            if (fillFunction != null)
            {
                try
                {
                    ajxResult.Value = fillFunction();
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError("Fill function not defined.");
            }

            return ajxResult;
        }

        /// <summary>
        /// Same status pattern as the list TryFill: Value is set only when the delegate leaves
        /// status Result true, otherwise it stays default(T).
        /// </summary>
        public static AjaxValueResult<T> TryFill(Func<AjaxResult, T> fillFunction)
        {
            var ajxResult = SuccessResult;

            if (fillFunction != null)
            {
                try
                {
                    var ajxStatus = AjaxResult.SuccessResult;
                    var value = fillFunction(ajxStatus);

                    if (ajxStatus.Result)
                    {
                        ajxResult.Value = value;
                    }

                    ajxResult.Result = ajxStatus.Result;
                    ajxResult.Message = ajxStatus.Message;
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError("Fill function not defined.");
            }

            return ajxResult;
        }

        #endregion
    }
    #endregion

    #region Api Requests

    /// <summary>
    /// AjaxResult plus an authentication flag; its Try overloads check that flag before running the
    /// delegate.
    /// </summary>
    [Serializable]
    public class ApiResult : AjaxResult, IAuthenticatedResult
    {
        #region Constructor
        #endregion

        #region Properties

        /// <summary>
        /// Null means the flag was never set, so the getter reads the session again on every
        /// access.
        /// </summary>
        private bool? _isAuthenticated;
        public bool IsAuthenticated
        {

            get
            {
                return _isAuthenticated.HasValue ? _isAuthenticated.Value : ApiResultExtentions.IsAuthenticated;
            }

            set
            {
                _isAuthenticated = value;
            }
        }

        #endregion

        #region Methods

        public static new ApiResult SuccessResult
        {
            get
            {
                return new ApiResult
                {
                    Result = true,
                    Message = String.Empty
                };
            }
        }

        public static new ApiResult ErrorResult(Exception e)
        {
            return new ApiResult
            {
                Result = false,
                Message = e.Message,
            };
        }

        /// <summary>
        /// Hides AjaxResult.Try so that ApiResult.Try(action) always goes through the
        /// authentication check, with force false.
        /// </summary>
        public static new ApiResult Try(Action doFunction)
        {
            return Try(doFunction, false);
        }

        /// <summary>
        /// The delegate runs when force is true or a session user exists. Otherwise the error text
        /// is chosen, and a null delegate takes priority over the authentication message. Example:
        /// force false, no session user, non-null action → the action is skipped and Message is
        /// "Request is not authenticated".
        /// </summary>
        public static ApiResult Try(Action doFunction, bool forceCheckAuthentication)
        {
            var ajxResult = SuccessResult;
            var checkAuth = forceCheckAuthentication || ajxResult.IsAuthenticated;

            if (checkAuth && doFunction != null)
            {
                try
                {
                    doFunction();
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError(doFunction == null ? "Function not defined." : "Request is not authenticated");
            }

            return ajxResult;
        }

        public static new ApiResult Try(Action<AjaxResult> doFunction)
        {
            return Try(doFunction, false);
        }

        /// <summary>
        /// Same gate as above; the delegate receives this ApiResult as an AjaxResult and can set
        /// Result and Message on it directly.
        /// </summary>
        public static ApiResult Try(Action<AjaxResult> doFunction, bool forceCheckAuthentication)
        {
            var ajxResult = SuccessResult;
            var checkAuth = forceCheckAuthentication || ajxResult.IsAuthenticated;

            if (checkAuth && doFunction != null)
            {
                try
                {
                    doFunction(ajxResult);
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError(doFunction == null ? "Function not defined." : "Request is not authenticated");
            }

            return ajxResult;
        }

        #endregion
    }

    [Serializable]
    public class ApiValueResult<T> : AjaxValueResult<T>, IAuthenticatedResult
    {
        #region Constructor

        #endregion

        #region Properties

        /// <summary>
        /// Same fallback as ApiResult: null defers to the session check on each read.
        /// </summary>
        private bool? _isAuthenticated;
        public bool IsAuthenticated
        {

            get
            {
                return _isAuthenticated.HasValue ? _isAuthenticated.Value : ApiResultExtentions.IsAuthenticated;
            }

            set
            {
                _isAuthenticated = value;
            }
        }

        #endregion

        #region Methods

        public static new ApiValueResult<T> SuccessResult
        {
            get
            {
                return new ApiValueResult<T>
                {
                    Result = true,
                    Message = String.Empty
                };
            }
        }

        /// <summary>
        /// Hides the inherited TryFill(Func&lt;T&gt;) so the call passes through the authentication
        /// gate.
        /// </summary>
        public static new ApiValueResult<T> TryFill(Func<T> fillFunction)
        {
            return TryFill(fillFunction, false);
        }

        public static ApiValueResult<T> TryFill(Func<T> fillFunction, bool forceCheckAuthentication)
        {
            var ajxResult = SuccessResult;
            var checkAuth = forceCheckAuthentication || ajxResult.IsAuthenticated;

            if (checkAuth && fillFunction != null)
            {
                try
                {
                    ajxResult.Value = fillFunction();
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError(fillFunction == null ? "Fill function not defined." : "Request is not authenticated");
            }

            return ajxResult;
        }

        public static ApiValueResult<T> TryFill(Func<ApiResult, T> fillFunction)
        {
            return TryFill(fillFunction, false);
        }

        /// <summary>
        /// Unlike AjaxValueResult, Value is assigned even when the delegate sets status Result
        /// false. The status's IsAuthenticated is copied too, so the delegate can override the
        /// flag. If the delegate left the flag unset, the session value read at that moment is
        /// stored explicitly.
        /// </summary>
        public static ApiValueResult<T> TryFill(Func<ApiResult, T> fillFunction, bool forceCheckAuthentication)
        {
            var ajxResult = SuccessResult;
            var checkAuth = forceCheckAuthentication || ajxResult.IsAuthenticated;

            if (checkAuth && fillFunction != null)
            {
                try
                {
                    var ajxStatus = ApiResult.SuccessResult;
                    var value = fillFunction(ajxStatus);

                    ajxResult.Value = value;

                    ajxResult.IsAuthenticated = ajxStatus.IsAuthenticated;
                    ajxResult.Result = ajxStatus.Result;
                    ajxResult.Message = ajxStatus.Message;
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError(fillFunction == null ? "Fill function not defined." : "Request is not authenticated");
            }

            return ajxResult;
        }

        #endregion
    }

    /// <summary>
    /// List result with the same authentication gate and session fallback as ApiResult.
    /// </summary>
    [Serializable]
    public class ApiListResult<T> : AjaxListResult<T>, IAuthenticatedResult
    {
        #region Constructor
        #endregion

        #region Properties

        private bool? _isAuthenticated;
        public bool IsAuthenticated
        {

            get
            {
                return _isAuthenticated.HasValue ? _isAuthenticated.Value : ApiResultExtentions.IsAuthenticated;
            }

            set
            {
                _isAuthenticated = value;
            }
        }

        #endregion

        #region Methods

        public static new ApiListResult<T> SuccessResult
        {
            get
            {
                return new ApiListResult<T>
                {
                    Result = true,
                    Message = String.Empty
                };
            }
        }

        /// <summary>
        /// Hides the inherited TryFill so the list is filled only after the authentication check,
        /// with force false.
        /// </summary>
        public static new ApiListResult<T> TryFill(Func<IEnumerable<T>> fillFunction)
        {
            return TryFill(fillFunction, false);
        }

        public static ApiListResult<T> TryFill(Func<IEnumerable<T>> fillFunction, bool forceCheckAuthentication)
        {
            var ajxResult = SuccessResult;
            var checkAuth = forceCheckAuthentication || ajxResult.IsAuthenticated;

            if (checkAuth && fillFunction != null)
            {
                try
                {
                    ajxResult.List = fillFunction().ToArray();
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError(fillFunction == null ? "Fill function not defined." : "Request is not authenticated");
            }

            return ajxResult;
        }

        public static ApiListResult<T> TryFill(Func<ApiResult, IEnumerable<T>> fillFunction)
        {
            return TryFill(fillFunction, false);
        }

        /// <summary>
        /// The list is assigned whatever the status Result is. IsAuthenticated is not copied from
        /// the status, so this result's flag keeps following the session.
        /// </summary>
        public static ApiListResult<T> TryFill(Func<ApiResult, IEnumerable<T>> fillFunction, bool forceCheckAuthentication)
        {
            var ajxResult = SuccessResult;
            var checkAuth = forceCheckAuthentication || ajxResult.IsAuthenticated;

            if (checkAuth && fillFunction != null)
            {
                try
                {
                    var ajxStatus = ApiResult.SuccessResult;
                    var list = fillFunction(ajxStatus).ToArray();

                    ajxResult.List = list;

                    ajxResult.Result = ajxStatus.Result;
                    ajxResult.Message = ajxStatus.Message;
                }
                catch (Exception e)
                {
                    ajxResult.SetError(e);
                }

            }
            else
            {
                ajxResult.SetError(fillFunction == null ? "Fill function not defined." : "Request is not authenticated");

            }

            return ajxResult;

        }

        #endregion
    }

    /// <summary>
    /// Holds the session-based authentication check that the Api results fall back to, and the JSON
    /// helpers for adding properties.
    /// </summary>
    public static class ApiResultExtentions
    {
        /// <summary>
        /// True only inside a request whose HttpContext has a session with a non-null "User" entry;
        /// outside a request it is false.
        /// </summary>
        public static bool IsAuthenticated
        {
            get
            {
                return (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["User"] != null);
            }
        }

        /// <summary>
        /// Serializes the result and reads it back as a dictionary of its public properties, then
        /// adds the new key. Add throws if the name already exists, for example "Message". Only
        /// ApiListResult&lt;object&gt; matches this extension, because class type parameters are
        /// not covariant.
        /// </summary>
        public static Dictionary<String, Object> AddNewProperty(this ApiListResult<object> source, String name, Object value)
        {
            var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            var str = jSerializer.Serialize(source);
            var dicResult = jSerializer.Deserialize<Dictionary<String, Object>>(str);

            dicResult.Add(name, value);

            return dicResult;
        }

        /// <summary>
        /// Same round trip for value results. The dictionary already holds Value, Result, Message
        /// and IsAuthenticated, so those names cannot be added.
        /// </summary>
        public static Dictionary<String, Object> AddNewProperty(this ApiValueResult<object> source, String name, Object value)
        {
            var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            var str = jSerializer.Serialize(source);
            var dicResult = jSerializer.Deserialize<Dictionary<String, Object>>(str);

            dicResult.Add(name, value);

            return dicResult;
        }
    }

    #endregion
}
