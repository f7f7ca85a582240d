/*
 * Serves the home page and the JSON endpoints its scripts call: lookups from the admin service,
 * and filters, measures and series from the measures service. Each service client is built anew on
 * every use from a URL in the application settings, so nothing is shared between requests. The
 * measures answers are wrapped in ApiValueResult or ApiListResult through TryFill before being
 * written out, and every JSON endpoint accepts GET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DraririxKernel;
using DraririxKernel.Dataspace;
using DraririxKernel.Web.Cookies;
using GaldaFen.Authentication;
using GaldaFen.MeasuresService.Contracts;
using GaldaFen.MeasuresService.Contracts.Filters;
using GaldaFen.MeasuresService.WebService.Client;
using GaldaFen.Web.MVC;
using GaldaFen.WebServices;

namespace GaldaFen.Site.Controllers
{
    public class HomeController : BaseController
    {
        private static AdminWebService Admin
        {
            get { return new AdminWebService(DraririxConfig.AppSettings.GetStringSetting("AdminServiceUrl")); }
        }

        private static MeasuresServiceClient MeasuresClient
        {
            get { return new MeasuresServiceClient(DraririxConfig.AppSettings.GetStringSetting("MeasuresServiceUrl")); }
        }

        public ActionResult Index()
        {
            ViewBag.UserID = new EllavanLoginService(new RequestCookies()).CurrentUserID;
            return View();
        }

        [ChildActionOnly]
        public ActionResult Widget()
        {
            return PartialView("Widget");
        }

        public ActionResult Lookup(string list, string text)
        {
            return Json(Admin.Lookup(list, text, null), JsonRequestBehavior.AllowGet);
        }

        public ActionResult Filters()
        {
            // Asks for every FilterType value in one call and turns the enum keys into their
            // names, so the JSON object is keyed by member name rather than number.
            return Json(ApiValueResult<Dictionary<string, FilterValues>>.TryFill(() => MeasuresClient.GetFilters((FilterType[])Enum.GetValues(typeof(FilterType))).ToDictionary(f => f.Key.ToString(), f => f.Value)), JsonRequestBehavior.AllowGet);
        }

        public ActionResult Measures()
        {
            return Json(ApiListResult<MeasureDescription>.TryFill(() => MeasuresClient.GetMeasures()), JsonRequestBehavior.AllowGet);
        }

        public ActionResult Series(MeasurePeriod? period, DateTime? from, DateTime? to, string[] measures, string[] dimensions)
        {
            // Given dimensions are sent as one group, so the answer holds a single series list for
            // them; with no dimensions, null is sent instead.
            return Json(ApiListResult<List<DataPoint>>.TryFill(() => MeasuresClient.GetSeries(period, from, to, measures, dimensions == null ? null : new[] { dimensions }, null)), JsonRequestBehavior.AllowGet);
        }
    }
}
