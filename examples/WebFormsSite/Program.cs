// The CMS 11 site: stands in for Episerver CMS 11 as the host of the WebForms add-ons: MAI core (004) with the Marketo
// provider (005) or the Silverpop provider (006), or the CMS 11 connector admin (001 + 003); Web.config's "AddOns" names
// the set. Debian's xsp4 does not start here, so this program hosts System.Web itself: an application domain made by
// ApplicationHost over the site folder (bin/site), and an HttpListener on 127.0.0.1 that passes each request in.
// Command line: --port=N (default 5100) and --key=value for any appSettings key or ConnectionStrings:Name of Web.config.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace WebFormsSite
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var settings = args.Where(a => a.StartsWith("--")).Select(a => a.Substring(2).Split(new[] { '=' }, 2))
                .ToDictionary(a => a[0], a => a.Length > 1 ? a[1] : "true");
            var port = settings.TryGetValue("port", out var value) ? value : "5100";
            settings["SiteUrl"] = "http://127.0.0.1:" + port + "/";
            var root = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", root);
            host.Start(settings);

            var listener = new HttpListener();
            listener.Prefixes.Add(settings["SiteUrl"]);
            listener.Start();
            Console.WriteLine("Listening on " + settings["SiteUrl"]);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(host, context));
            }
        }

        /// <summary>Passes one request to the site and writes its answer back.</summary>
        private static void Serve(SiteHost host, HttpListenerContext context)
        {
            try
            {
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                var request = new SiteRequest
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.Url.AbsolutePath,
                    Query = context.Request.Url.Query.TrimStart('?'),
                    Headers = context.Request.Headers.AllKeys.Select(k => new[] { k, context.Request.Headers[k] }).ToArray(),
                    Body = body.ToArray()
                };
                var response = host.Process(request);
                context.Response.StatusCode = response.Status;
                foreach (var header in response.Headers.Where(h => h[0] != "Content-Length" && h[0] != "Transfer-Encoding"))
                    context.Response.Headers.Add(header[0], header[1]);
                context.Response.ContentLength64 = response.Body.Length;
                context.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                context.Response.Abort();
            }
        }
    }
}
