// Stand-in for the DraririxKernel library, which can't be had: JSON clients of web services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using DraririxKernel.Extensions;
using Newtonsoft.Json;

namespace DraririxKernel.Web.Services
{
    /// <summary>
    /// Calls the methods of a web service at Url, posting the parameters as JSON.
    /// </summary>
    public class BaseWebService
    {
        // The body is written when the response is asked for, so a caller may still set up the
        // request (its cookie container) after CreateRequest.
        private readonly Dictionary<HttpWebRequest, byte[]> _bodies = new Dictionary<HttpWebRequest, byte[]>();

        public BaseWebService(string url)
        {
            Url = url;
        }

        public string Url { get; set; }

        protected HttpWebRequest CreateRequest(string method, Dictionary<string, object> parameters)
        {
            var request = (HttpWebRequest)WebRequest.Create("{0}/{1}".F(Url, method));
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            _bodies[request] = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(parameters));
            return request;
        }

        protected T ParseResponse<T>(HttpWebRequest request)
        {
            var body = _bodies[request];
            _bodies.Remove(request);
            request.ContentLength = body.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }

            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);
            }
        }
    }
}

namespace DraririxKernel.Services.Clients.WebAPI
{
    /// <summary>
    /// A client of a versioned web API: requests go to {url}/{Version}/.
    /// </summary>
    public abstract class HttpClientBase
    {
        private readonly string _url;
        private readonly string _apiKey;
        private HttpClient _httpClient;

        protected HttpClientBase(string url) : this(url, null)
        {
        }

        protected HttpClientBase(string url, string apiKey)
        {
            _url = url;
            _apiKey = apiKey;
        }

        protected abstract string Version { get; }

        protected HttpClient HttpClient
        {
            get
            {
                if (_httpClient == null)
                {
                    _httpClient = new HttpClient { BaseAddress = new Uri("{0}/{1}/".F(_url.TrimEnd('/'), Version)) };
                    if (!_apiKey.IsNullOrEmpty())
                    {
                        _httpClient.DefaultRequestHeaders.Add("ApiKey", _apiKey);
                    }
                }
                return _httpClient;
            }
        }
    }

    public static class HttpClientExtensions
    {
        public static T Post<T>(this HttpClient client, string route, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return Read<T>(client.PostAsync(route, content).Result);
        }

        public static T Get<T>(this HttpClient client, string route)
        {
            return Read<T>(client.GetAsync(route).Result);
        }

        /// <summary>
        /// Throws on an error status, with the status and the answer's text.
        /// </summary>
        private static T Read<T>(HttpResponseMessage response)
        {
            using (response)
            {
                var text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("{0} {1}: {2}".F((int)response.StatusCode, response.ReasonPhrase, text));
                }
                return JsonConvert.DeserializeObject<T>(text);
            }
        }
    }
}
