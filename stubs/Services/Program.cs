// Stand-in for the services that the parts call (login, admin, measures, resources), which can't
// be had: one HttpListener on 127.0.0.1 speaking JSON, answering from the request and data.json.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GaldaFen.StandIn.Services
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8081;
            Start(port);
            Console.WriteLine("Stand-in services on http://127.0.0.1:{0}/ (login, admin, measures, resources)", port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Serves the four services under http://127.0.0.1:{port}/login, /admin, /measures and /resources.
        /// </summary>
        public static HttpListener Start(int port)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context, data));
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Handle(HttpListenerContext context, JObject data)
        {
            var segments = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            var route = string.Join("/", segments.Skip(1));
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            try
            {
                switch (segments[0])
                {
                    case "login":
                        LoginService.Handle(context, route, body, data);
                        break;
                    case "admin":
                        Reply(context, AdminService.Call(route, body, data));
                        break;
                    case "measures":
                        MeasuresService.Handle(context, route, body, data);
                        break;
                    case "resources":
                        Reply(context, ResourcesService.GetResourcesInfo(route, body));
                        break;
                    default:
                        Reply(context, new { Message = "No service at " + segments[0] }, 404);
                        break;
                }
            }
            catch (Exception e)
            {
                Reply(context, new { Result = false, Message = e.Message }, 500);
            }
        }

        internal static void Reply(HttpListenerContext context, object answer, int status = 200)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
