/*
 * Runs the parts that talk to services over HTTP against the services StandIn starts on a loopback
 * port. Tests that read application settings first call StandIn.Settings, which replaces the
 * kernel's global settings. The other tests give the client an explicit StandIn URL. Resource
 * tags, sign-in, admin lookups and measure series are each checked on the values the services
 * return. Because settings and HttpContext.Current are shared, the tests depend on running one at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web;
using DraririxKernel;
using DraririxKernel.Dataspace;
using DraririxKernel.Web.Cookies;
using GaldaFen.Authentication;
using GaldaFen.MeasuresService.Contracts;
using GaldaFen.MeasuresService.Contracts.Filters;
using GaldaFen.MeasuresService.WebService.Client;
using GaldaFen.Resources;
using GaldaFen.WebServices;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GaldaFen.Tests
{
    /// <summary>
    /// The parts that call a service, against the stand-in services.
    /// </summary>
    public class ServicesTests
    {
        /// <summary>
        /// The arguments are name/value pairs that override the defaults. The page is Home/Index,
        /// with one partial, Widget, and the layout _Layout, and the result is the rendered script
        /// tags.
        /// </summary>
        private static string Scripts(params string[] settings)
        {
            StandIn.Settings(settings);
            return ResourcesHelper.ResourcesString(ResourceType.Javascript, "Home/Index", new[] { "Widget" }, "_Layout", null).ToHtmlString();
        }

        [Fact]
        public void PageResourcesGiveOneTagPerUrlPrefixedWithTheResourcesSetting()
        {
            // The default DraririxResources setting is StandIn.Url + "/resources", and the "shop"
            // segment in each path comes from DraririxResourcesFolder.
            var root = StandIn.Url + "/resources/";
            // The order is layout, then page, then partial, then the template library, with one
            // tag per URL. Newlines are normalised to CRLF so the comparison holds on any
            // platform.
            Assert.Equal(
                "<script type=\"text/javascript\" src=\"" + root + "js/shop/_Layout.min.js\"></script>\r\n"
                + "<script type=\"text/javascript\" src=\"" + root + "js/shop/Home/Index.min.js\"></script>\r\n"
                + "<script type=\"text/javascript\" src=\"" + root + "js/shop/Widget.min.js\"></script>\r\n"
                + "<script type=\"text/javascript\" src=\"" + root + "js/templates/jquery.min.js\"></script>\r\n",
                Scripts().Replace(Environment.NewLine, "\r\n"));

            // With no partials and no layout, only the page's stylesheet is emitted, and no
            // template library line is added for CSS.
            var css = ResourcesHelper.ResourcesString(ResourceType.Css, "Home/Index", new string[0], null, null).ToHtmlString();
            Assert.Equal("<link rel=\"stylesheet\" href=\"" + root + "css/shop/Home/Index.min.css\" />" + Environment.NewLine, css);

            // An app-relative setting, as the "~" default is, resolves against the site's root.
            WebContext.Start();
            HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, StandIn.Url + "/", string.Empty), new HttpResponse(new StringWriter()));
            // With "~/resources", the tag becomes the host-relative "/resources/...", without
            // StandIn.Url's scheme and host.
            Assert.Contains("src=\"/resources/js/shop/Home/Index.min.js\"", Scripts("DraririxResources", "~/resources"));
        }

        [Fact]
        public void MinimizedAndTemplateEngineReachTheServiceAsTheSettingsSay()
        {
            // "TRUE", "1" and "Yes" all turn minimizing on. The "Yes" case shows that an explicit
            // flag wins over IsDevelopment=true.
            Assert.Contains("Index.min.js", Scripts("DraririxResourcesMinimized", "TRUE"));
            Assert.Contains("Index.min.js", Scripts("DraririxResourcesMinimized", "1"));
            Assert.Contains("Index.min.js", Scripts("DraririxResourcesMinimized", "Yes", "IsDevelopment", "true"));
            // The check on "Index.js" discriminates, because "Index.min.js" does not contain that
            // substring.
            Assert.Contains("Index.js", Scripts("DraririxResourcesMinimized", "no"));
            // With no DraririxResourcesMinimized flag, IsDevelopment decides: true gives the
            // unminified file and false gives the minified one.
            Assert.Contains("Index.js", Scripts("IsDevelopment", "true"));
            Assert.Contains("Index.min.js", Scripts("IsDevelopment", "false"));

            // The TemplateEngine setting picks the library file; without it, the library is
            // jquery, as the first test shows.
            Assert.Contains("js/templates/handlebars.min.js", Scripts("TemplateEngine", "Handlebars"));
        }

        [Fact]
        public void SignInGivesTheUserAndItsCookieOrTheServicesMessage()
        {
            StandIn.Settings();
            // The login URL is read from the settings that StandIn.Settings just put in place.
            var service = new EllavanLoginService(new RequestCookies()) { Url = DraririxConfig.AppSettings.LoginServiceUrl() };

            var status = service.Login("alice", "wonderland");
            Assert.True(status.Success);
            Assert.Equal(new Guid("3f2b8c1e-7a4d-4e59-9b6a-2c1d0e8f7a65"), status.UserID);
            Assert.Equal("Alice Liddell", status.FullName);
            // The returned cookies include a UserID cookie whose value is the signed-in user's
            // Guid as a string.
            Assert.Equal(status.UserID.ToString(), status.Cookies["UserID"].Value);

            var refused = service.Login("alice", "looking-glass");
            Assert.False(refused.Success);
            // On a refused sign-in, the service's own message is passed through unchanged.
            Assert.Equal("Wrong username or password.", refused.Message);
        }

        [Fact]
        public void AdminLookupFiltersByTextAndLimitsToTen()
        {
            var admin = new AdminWebService(StandIn.Url + "/admin");

            // The match ignores case, since "LAND" finds "Finland" and "Poland".
            var found = admin.Lookup("Countries", "LAND", null);
            Assert.True(found.Result);
            Assert.Equal(new[] { "Finland", "Iceland", "Ireland", "Netherlands", "Poland" }, found.List.Select(o => o.Text));
            // An empty search text matches every entry, and the list is cut to 10.
            Assert.Equal(10, admin.Lookup("Countries", string.Empty, null).List.Length);

            // An unknown list name comes back as a failed result with the message "Error", not as
            // an exception.
            var unknown = admin.Lookup("Planets", "a", null);
            Assert.False(unknown.Result);
            Assert.Equal("Error", unknown.Message);
        }

        [Fact]
        public void AdminMethodCallsAnswerTheServicesResult()
        {
            var admin = new AdminWebService(StandIn.Url + "/admin");

            // The typed overload deserialises the answer into an AjaxListResult. The search text
            // "r" leaves exactly one team.
            var teams = admin.MethodCall<AjaxListResult<AdminWebService.SelectOption>>("Teams", new Dictionary<string, string> { { "searchText", "r" } });
            Assert.Equal("Red", teams.List.Single().Text);

            // The untyped overload returns the raw JObject, so a failure's Result and Message are
            // read as JSON fields.
            var unknown = (JObject)admin.MethodCall("Planets", new Dictionary<string, string>());
            Assert.False((bool)unknown["Result"]);
            Assert.Equal("Unknown method: Planets", (string)unknown["Message"]);
        }

        [Fact]
        public void MeasuresClientReadsMeasuresFiltersAndSeries()
        {
            var client = new MeasuresServiceClient(StandIn.Url + "/measures");

            // Measures come back in the service's order, and the third one, Budget, is of kind
            // Planned.
            Assert.Equal(new[] { "Revenue", "Orders", "Budget" }, client.GetMeasures().Select(m => m.Name));
            Assert.Equal(Kind.Planned, client.GetMeasures()[2].Kind);

            // The answer is keyed by each requested FilterType, and a type with no entries is
            // present but empty.
            var filters = client.GetFilters(new[] { FilterType.Regions, FilterType.Teams });
            Assert.Equal(new[] { "North", "South" }, filters[FilterType.Regions].Select(f => f.Name));
            Assert.Empty(filters[FilterType.Teams]);

            // The arguments are the period, the date range, the measures, one grouping of
            // dimensions per series, and coordinate filters. Filtering on Site=MMX leaves only
            // South points, one per month.
            var series = client.GetSeries(MeasurePeriod.Month, new DateTime(2026, 1, 1), new DateTime(2026, 3, 1), new[] { "Revenue" }, new[] { new[] { "Region" } }, new[] { new Coordinate("Site", "MMX") });
            Assert.Equal(new[] { "2026-01-01 South 45", "2026-02-01 South 60" }, series.Single().Select(p => string.Format("{0:yyyy-MM-dd} {1} {2}", p["PERIOD"], p["Region"], p["Revenue"])));
        }

        [Fact]
        public void SeriesAreSummedPerPeriodBucketInOneGroupWhenNoDimensions()
        {
            var client = new MeasuresServiceClient(StandIn.Url + "/measures");

            // With null groupings there is exactly one series, so Single() holds.
            var weeks = client.GetSeries(MeasurePeriod.Week, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31), new[] { "Revenue", "Orders" }, null, null).Single();

            // The PERIOD values are 5 and 12 January 2026; both are Mondays.
            Assert.Equal(new[] { new DateTime(2026, 1, 5), new DateTime(2026, 1, 12) }, weeks.Select(p => (DateTime)p["PERIOD"]));
            // Convert.ToDecimal is used because the point values are read back as objects and are
            // not cast directly.
            Assert.Equal(new[] { 245.5m, 200m }, weeks.Select(p => Convert.ToDecimal(p["Revenue"])));
            Assert.Equal(new[] { 6m, 5m }, weeks.Select(p => Convert.ToDecimal(p["Orders"])));
        }

        [Fact]
        public void ASeriesRequestWithoutMeasuresIsRefused()
        {
            var client = new MeasuresServiceClient(StandIn.Url + "/measures");

            // Null measures make the service answer 400. The client throws HttpRequestException,
            // and its message carries both the status and the service's validation text.
            var error = Assert.Throws<HttpRequestException>(() => client.GetSeries(MeasurePeriod.Day, DateTime.Today, DateTime.Today, null, null, null));

            Assert.Contains("400", error.Message);
            Assert.Contains("Measures field is required", error.Message);
        }
    }
}
