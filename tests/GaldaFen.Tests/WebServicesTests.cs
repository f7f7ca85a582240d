/*
 * Tests the wrappers that turn a delegate's outcome into an Ajax or API result. A thrown exception
 * becomes a failed result, a status the callback marks false discards its value, and the Api
 * variants run the delegate only when the current request's session holds a User. It also checks
 * that AddNewProperty returns the result's own properties together with the added one.
 */
using System;
using System.Web;
using GaldaFen.WebServices;
using Xunit;

namespace GaldaFen.Tests
{
    public class WebServicesTests
    {
        [Fact]
        public void AnExceptionIsCaughtIntoAFailedResult()
        {
            // The exception's message becomes the result's Message, and Result is false.
            var result = AjaxResult.Try(() => { throw new InvalidOperationException("boom"); });

            Assert.False(result.Result);
            Assert.Equal("boom", result.Message);
        }

        [Fact]
        public void TryFillDropsTheValueWhenTheStatusIsSetFalse()
        {
            // The callback gets the status object. Setting Result to false there makes TryFill
            // drop the returned "value".
            var result = AjaxValueResult<string>.TryFill(status =>
            {
                status.Result = false;
                status.Message = "not now";
                return "value";
            });

            Assert.Null(result.Value);
            Assert.False(result.Result);
            Assert.Equal("not now", result.Message);
        }

        [Fact]
        public void ApiResultsRunOnlyForASessionUser()
        {
            // With no current HttpContext there is no session, so the delegate is refused with a
            // fixed message.
            HttpContext.Current = null;
            var refused = ApiValueResult<int>.TryFill(() => 42);
            Assert.False(refused.Result);
            Assert.Equal("Request is not authenticated", refused.Message);

            // Any value in Session["User"] lets the delegate run; here it is only the string
            // "alice".
            WebContext.Start().Session["User"] = "alice";
            var list = ApiListResult<int>.TryFill(() => new[] { 1, 2 });
            Assert.True(list.Result);
            Assert.Equal(new[] { 1, 2 }, list.List);
        }

        [Fact]
        public void AddNewPropertyKeepsTheResultsOwn()
        {
            var result = new ApiListResult<object> { Result = true, Message = string.Empty, List = new object[] { "a" }, IsAuthenticated = true };

            // The returned dictionary holds the result's own properties plus the new Total entry,
            // and List keeps its single item.
            var properties = result.AddNewProperty("Total", 1);

            Assert.Equal(true, properties["Result"]);
            Assert.Equal(true, properties["IsAuthenticated"]);
            Assert.Equal(1, properties["Total"]);
            Assert.Single((System.Collections.IEnumerable)properties["List"]);
        }
    }
}
