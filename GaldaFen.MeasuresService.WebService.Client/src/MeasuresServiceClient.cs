/*
 * Wraps a v1 measures web API over HTTP. Filter values and data series are fetched by POSTing
 * request bodies, and measure descriptions are fetched with a GET. Every call goes through the
 * HttpClient inherited from HttpClientBase, which is built from the url and the optional apiKey
 * passed to a constructor.
 */
namespace GaldaFen.MeasuresService.WebService.Client
{
    using System;
    using System.Collections.Generic;

    using DraririxKernel.Dataspace;

    using GaldaFen.MeasuresService.Contracts;
    using GaldaFen.MeasuresService.Contracts.Filters;
    using GaldaFen.MeasuresService.Contracts.Models.v1;

    using global::DraririxKernel.Services.Clients.WebAPI;

    public class MeasuresServiceClient : HttpClientBase
    {
        public MeasuresServiceClient(string url) : base(url) { }

        public MeasuresServiceClient(string url, string apiKey) : base(url, apiKey) { }

        protected override string Version => "v1";

        public IDictionary<FilterType, FilterValues> GetFilters(FilterType[] filterTypes)
        {
            // Posts the filter type array as the body and reads the reply as a dictionary keyed by
            // filter type.
            return this.HttpClient.Post<Dictionary<FilterType, FilterValues>>("filters", filterTypes);
        }

        public List<List<DataPoint>> GetSeries(
            MeasurePeriod? period, 
            DateTime? from, 
            DateTime? to, 
            string[] measures, 
            string[][] dimensions, 
            Coordinate[] coordinates)
        {
            // Nulls are copied into the model unchanged, with no check or default applied here.
            var requestModel = new SeriesRequestModel
                                   {
                                       From = from, 
                                       To = to, 
                                       Period = period, 
                                       Coordinates = coordinates, 
                                       Dimensions = dimensions, 
                                       Measures = measures
                                   };
            
            // The reply is read as a nested list of data points.
            return this.HttpClient.Post<List<List<DataPoint>>>("series", requestModel);
        }

        public IList<MeasureDescription> GetMeasures()
        {
            // Uses the same "series" route as GetSeries, but as a GET with no body, so it returns
            // descriptions instead of points.
            return this.HttpClient.Get<List<MeasureDescription>>("series");
        }
    }
}
