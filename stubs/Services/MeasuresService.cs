// Stand-in for the measures service (v1), which can't be had: measures, filters and raw points
// come from data.json; series are summed from the points.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using DraririxKernel.Dataspace;
using GaldaFen.MeasuresService.Contracts;
using GaldaFen.MeasuresService.Contracts.Filters;
using GaldaFen.MeasuresService.Contracts.Models.v1;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GaldaFen.StandIn.Services
{
    internal static class MeasuresService
    {
        public static void Handle(HttpListenerContext context, string route, string body, JObject data)
        {
            var method = context.Request.HttpMethod;
            if (route == "v1/series" && method == "GET")
            {
                Program.Reply(context, data["measures"].ToObject<List<MeasureDescription>>());
            }
            else if (route == "v1/filters" && method == "POST")
            {
                var filters = data["filters"].ToObject<Dictionary<FilterType, FilterValues>>();
                Program.Reply(context, JsonConvert.DeserializeObject<FilterType[]>(body).Distinct().ToDictionary(t => t, t => filters.ContainsKey(t) ? filters[t] : new FilterValues()));
            }
            else if (route == "v1/series" && method == "POST")
            {
                var model = JsonConvert.DeserializeObject<SeriesRequestModel>(body);
                var errors = new List<ValidationResult>();
                if (model == null || !Validator.TryValidateObject(model, new ValidationContext(model), errors, true))
                {
                    Program.Reply(context, new { Messages = errors.Select(e => e.ErrorMessage) }, 400);
                    return;
                }
                Program.Reply(context, GetSeries(model, data["points"].ToObject<List<DataPoint>>()));
            }
            else
            {
                Program.Reply(context, new { Message = "No route " + method + " " + route }, 404);
            }
        }

        /// <summary>
        /// One list per group of dimensions (one group when none): the points from From to To
        /// that match the coordinates, by Period bucket and the group's dimension values, with
        /// each asked measure summed.
        /// </summary>
        private static List<List<DataPoint>> GetSeries(SeriesRequestModel model, List<DataPoint> points)
        {
            var matching = points.Where(p => (DateTime)p["TS"] >= model.From && (DateTime)p["TS"] <= model.To
                && (model.Coordinates ?? new Coordinate[0]).All(c => Convert.ToString(p[c.Dimension]) == c.Value)).ToList();
            var groups = model.Dimensions == null || model.Dimensions.Length == 0 ? new[] { new string[0] } : model.Dimensions;

            return groups.Select(dimensions => matching
                .GroupBy(p => new { Period = Bucket((DateTime)p["TS"], model.Period.Value), Values = string.Join("|", dimensions.Select(d => p[d])) })
                .Select(g =>
                {
                    var point = new DataPoint { ["PERIOD"] = g.Key.Period };
                    foreach (var dimension in dimensions)
                    {
                        point[dimension] = g.First()[dimension];
                    }
                    foreach (var measure in model.Measures)
                    {
                        point[measure] = g.Sum(p => Convert.ToDecimal(p[measure]));
                    }
                    return point;
                })
                .OrderBy(p => (DateTime)p["PERIOD"])
                .ToList()).ToList();
        }

        private static DateTime Bucket(DateTime time, MeasurePeriod period)
        {
            switch (period)
            {
                case MeasurePeriod.Second:
                    return time.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond));
                case MeasurePeriod.Minute:
                    return time.AddTicks(-(time.Ticks % TimeSpan.TicksPerMinute));
                case MeasurePeriod.Hour:
                    return time.AddTicks(-(time.Ticks % TimeSpan.TicksPerHour));
                case MeasurePeriod.Day:
                    return time.Date;
                case MeasurePeriod.Week:
                    return time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
                case MeasurePeriod.Month:
                    return new DateTime(time.Year, time.Month, 1);
                case MeasurePeriod.Quarter:
                    return new DateTime(time.Year, (time.Month - 1) / 3 * 3 + 1, 1);
                default:
                    return new DateTime(time.Year, 1, 1);
            }
        }
    }
}
