// Stand-in for the outside marketing services (Marketo REST API, Marketo SOAP API mktows 2_13, Silverpop/IBM/Acoustic
// Engage OAuth + XML API), written for this project's tests and sites. This file is the HTTP host: one HttpListener
// on 127.0.0.1 that sends each request to the service its path names:
//   /identity/oauth/token, /rest/...            -> Marketo REST   (MarketoRest.cs)
//   /soap/...  (e.g. /soap/mktows/2_13)          -> Marketo SOAP   (MarketoSoap.cs)
//   any path ending in /oauth/token or /XMLAPI   -> Silverpop      (Silverpop.cs), so a pod URL pattern
//                                                   like http://127.0.0.1:PORT/pod{0} works
// Tests can start it in-process: new ServiceHost(new ServiceOptions { Port = 0 }).Start(), then read BaseUrl.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace MarketingServices
{
    /// <summary>Credentials and settings the stand-in is started with (defaults are documented in Program.cs).</summary>
    public class ServiceOptions
    {
        public int Port { get; set; } = 0;
        public string MarketoClientId { get; set; } = "stub-marketo-client";
        public string MarketoClientSecret { get; set; } = "stub-marketo-secret";
        public string SoapUserId { get; set; } = "stub_soap_user";
        public string SoapEncryptionKey { get; set; } = "stub-encryption-key";
        public string SilverpopClientId { get; set; } = "stub-silverpop-client";
        public string SilverpopClientSecret { get; set; } = "stub-silverpop-secret";
        public string SilverpopRefreshToken { get; set; } = "stub-silverpop-refresh";
        public int TokenSeconds { get; set; } = 3600;
        /// <summary>Seed data file; default: seed.json beside the assembly.</summary>
        public string SeedFile { get; set; }
        public bool Verbose { get; set; }
    }

    /// <summary>One HTTP request as the service handlers see it.</summary>
    public class Req
    {
        public string Method;
        public string Path;
        public NameValueCollection Query;
        public NameValueCollection Headers;
        public string ContentType;
        public string Body;

        /// <summary>Query string plus url-encoded form body (repeated keys kept), keys case-insensitive.</summary>
        public NameValueCollection Params
        {
            get
            {
                var all = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
                all.Add(Query);
                if (ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                    all.Add(HttpUtility.ParseQueryString(Body));
                return all;
            }
        }

        /// <summary>The method the caller means: POST with form field _method=GET counts as GET (Marketo does so).</summary>
        public string EffectiveMethod
        {
            get
            {
                var m = Params["_method"];
                return string.IsNullOrEmpty(m) ? Method.ToUpperInvariant() : m.ToUpperInvariant();
            }
        }
    }

    public class Resp
    {
        public int Status = 200;
        public string ContentType = "application/json";
        public string Body = "";

        public static Resp Json(string body, int status = 200) => new Resp { Body = body, Status = status };
        public static Resp Xml(string body, int status = 200) => new Resp { Body = body, Status = status, ContentType = "text/xml; charset=utf-8" };
        public static Resp Text(string body, int status) => new Resp { Body = body, Status = status, ContentType = "text/plain" };
    }

    /// <summary>Issued access tokens with their expiry.</summary>
    public class TokenStore
    {
        private readonly Dictionary<string, DateTime> _tokens = new Dictionary<string, DateTime>();

        public string Issue(string prefix, int seconds)
        {
            var token = prefix + Guid.NewGuid().ToString("N");
            _tokens[token] = DateTime.UtcNow.AddSeconds(seconds);
            return token;
        }

        /// <summary>"ok", "missing", "invalid" or "expired".</summary>
        public string Check(string token)
        {
            if (string.IsNullOrEmpty(token)) return "missing";
            if (!_tokens.TryGetValue(token, out var exp)) return "invalid";
            return exp <= DateTime.UtcNow ? "expired" : "ok";
        }

        public void ExpireAll()
        {
            foreach (var k in _tokens.Keys.ToList()) _tokens[k] = DateTime.UtcNow.AddSeconds(-1);
        }
    }

    public sealed class ServiceHost : IDisposable
    {
        private readonly ServiceOptions _options;
        private HttpListener _listener;
        private Thread _thread;
        private readonly object _lock = new object();
        private MarketoRest _rest;
        private MarketoSoap _soap;
        private Silverpop _silverpop;

        public ServiceHost(ServiceOptions options)
        {
            _options = options ?? new ServiceOptions();
        }

        public ServiceOptions Options => _options;
        public ServiceState State { get; private set; }
        public int Port { get; private set; }

        /// <summary>http://127.0.0.1:PORT/</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";
        /// <summary>Marketo REST endpoint (the "/rest" part is optional for the stand-in).</summary>
        public string MarketoRestUrl => BaseUrl + "rest";
        /// <summary>Marketo SOAP endpoint.</summary>
        public string MarketoSoapUrl => BaseUrl + "soap/mktows/2_13";
        /// <summary>A Silverpop pod URL pattern ("{0}" is the pod number); the API is at .../XMLAPI and .../oauth/token.</summary>
        public string SilverpopPodUrlPattern => BaseUrl + "pod{0}";

        private readonly TokenStore _marketoTokens = new TokenStore();
        private readonly TokenStore _silverpopTokens = new TokenStore();

        /// <summary>Makes every issued Marketo and Silverpop token expire (the next call gets the expired-token error).</summary>
        public void ExpireTokens()
        {
            lock (_lock)
            {
                _marketoTokens.ExpireAll();
                _silverpopTokens.ExpireAll();
            }
        }

        public ServiceHost Start()
        {
            var seed = _options.SeedFile;
            if (string.IsNullOrEmpty(seed))
                seed = new[] { Path.GetDirectoryName(typeof(ServiceHost).Assembly.Location), AppDomain.CurrentDomain.BaseDirectory }
                    .Select(d => Path.Combine(d ?? ".", "seed.json")).FirstOrDefault(File.Exists) ?? "seed.json";
            State = ServiceState.Load(seed);
            _rest = new MarketoRest(State.Marketo, _options, _marketoTokens);
            _soap = new MarketoSoap(State.Marketo, _options);
            _silverpop = new Silverpop(State.Silverpop, _options, _silverpopTokens);

            Port = _options.Port > 0 ? _options.Port : FreePort();
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true, Name = "MarketingServices" };
            _thread.Start();
            return this;
        }

        public void Stop()
        {
            var l = _listener;
            _listener = null;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch (Exception) { }
        }

        public void Dispose() => Stop();

        private static int FreePort()
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            var port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return port;
        }

        private void Loop()
        {
            while (true)
            {
                var listener = _listener;
                if (listener == null) return;
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            Resp resp;
            Req req = null;
            try
            {
                req = Read(ctx.Request);
                lock (_lock) resp = Dispatch(req);
            }
            catch (Exception ex)
            {
                // An exception inside a handler becomes a plain-text 500 reply carrying the
                // exception text. Marketo REST and Engage report their errors in an ordinary reply
                // body instead, as success false or a Fault element, which are the two patterns
                // the verbose log below looks for.
                resp = Resp.Text("Stand-in error: " + ex, 500);
            }
            if (_options.Verbose)
                Console.WriteLine("{0} {1} -> {2}{3}", req?.Method, ctx.Request.Url.PathAndQuery, resp.Status,
                    resp.Status >= 400 || resp.Body.Contains("<Fault>") || resp.Body.Contains("\"success\":false") ? " " + Trim(resp.Body) : "");
            try
            {
                var bytes = Encoding.UTF8.GetBytes(resp.Body ?? "");
                ctx.Response.StatusCode = resp.Status;
                ctx.Response.ContentType = resp.ContentType;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception) { }
        }

        private static string Trim(string s) => s.Length > 300 ? s.Substring(0, 300) + "..." : s;

        private static Req Read(HttpListenerRequest r)
        {
            byte[] raw;
            using (var ms = new MemoryStream())
            {
                if (r.HasEntityBody) r.InputStream.CopyTo(ms);
                raw = ms.ToArray();
            }
            var rawPath = r.RawUrl ?? "/";
            var q = rawPath.IndexOf('?');
            var path = q >= 0 ? rawPath.Substring(0, q) : rawPath;
            return new Req
            {
                Method = r.HttpMethod,
                Path = Uri.UnescapeDataString(path),
                Query = HttpUtility.ParseQueryString(q >= 0 ? rawPath.Substring(q + 1) : ""),
                Headers = r.Headers,
                ContentType = r.ContentType ?? "",
                Body = Encoding.UTF8.GetString(raw),
            };
        }

        /// <summary>
        /// One listener serves all three services on one host and tells them apart only by path
        /// suffix, while the real services each run on their own hosts. The order of the tests
        /// matters: a Marketo path ending in /identity/oauth/token also ends in /oauth/token, so it
        /// must be matched first. Any other path ending in /oauth/token goes to Silverpop, whatever
        /// comes before it.
        /// </summary>
        private Resp Dispatch(Req req)
        {
            var plain = req.Path.TrimEnd('/');
            if (plain.EndsWith("/XMLAPI", StringComparison.OrdinalIgnoreCase))
                return _silverpop.XmlApi(req);
            if (plain.EndsWith("/identity/oauth/token", StringComparison.OrdinalIgnoreCase))
                return _rest.Token(req);
            if (plain.EndsWith("/oauth/token", StringComparison.OrdinalIgnoreCase))
                return _silverpop.Token(req);
            if (plain.IndexOf("/soap/", StringComparison.OrdinalIgnoreCase) >= 0)
                return _soap.Handle(req);
            var rest = plain.IndexOf("/rest/", StringComparison.OrdinalIgnoreCase);
            if (rest >= 0)
                return _rest.Handle(req, plain.Substring(rest));
            return Resp.Text("Not found: this stand-in serves /identity/oauth/token, /rest/..., /soap/..., .../oauth/token and .../XMLAPI", 404);
        }
    }
}
