// The site's side of the hosting: lives in the System.Web application domain and runs each request through HttpRuntime
// with a worker request that carries the method, the headers (cookies among them) and the body, and keeps the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebFormsSite
{
    /// <summary>
    /// SiteRequest is serializable so that the listener's application domain can hand it by value
    /// into the site's application domain made by ApplicationHost.
    /// </summary>
    [Serializable]
    public class SiteRequest
    {
        public string Method;
        public string Path;
        public string Query;
        public string[][] Headers;
        public byte[] Body;
    }

    [Serializable]
    public class SiteResponse
    {
        public int Status = 200;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>
    /// Deriving from MarshalByRefObject means the caller in the listener's domain holds a proxy,
    /// and Process runs inside the site's domain.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        /// <summary>
        /// A null lifetime service gives the remoting proxy an unlimited lease, so the host is not
        /// collected between requests.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        /// <summary>Takes the command line's settings (they override Web.config's), before the first request starts the site.</summary>
        public void Start(Dictionary<string, string> settings) => Global.Settings = settings;

        public SiteResponse Process(SiteRequest request)
        {
            var worker = new WorkerRequest(request);
            // HttpRuntime.ProcessRequest can return before the pipeline ends, so Process waits on
            // Done, which EndOfRequest sets, before it reads Output.
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            worker.Done.Dispose();
            worker.Response.Body = worker.Output.ToArray();
            return worker.Response;
        }

        private class WorkerRequest : SimpleWorkerRequest
        {
            private readonly SiteRequest _request;

            /// <summary>
            /// The base gets the path without its leading slash and a null writer, because output
            /// goes through the overridden Send methods into Output.
            /// </summary>
            public WorkerRequest(SiteRequest request) : base(request.Path.TrimStart('/'), request.Query, TextWriter.Null)
            {
                _request = request;
            }

            public ManualResetEvent Done { get; } = new ManualResetEvent(false);
            public MemoryStream Output { get; } = new MemoryStream();
            public SiteResponse Response { get; } = new SiteResponse();

            public override string GetHttpVerbName() => _request.Method;
            public override string GetUriPath() => _request.Path;
            public override string GetFilePath() => _request.Path;
            public override string GetPathInfo() => string.Empty;
            public override string GetQueryString() => _request.Query;
            /// <summary>
            /// A request for "/cms/page" with query "id=3" gives "/cms/page?id=3"; an empty query
            /// gives the path alone.
            /// </summary>
            public override string GetRawUrl() => _request.Path + (_request.Query.Length > 0 ? "?" + _request.Query : string.Empty);
            public override string GetRemoteAddress() => "127.0.0.1";
            public override string GetLocalAddress() => "127.0.0.1";
            public override int GetLocalPort() => new Uri(Global.Settings["SiteUrl"]).Port;
            public override string GetServerName() => "127.0.0.1";

            /// <summary>
            /// Header names match without regard to case, the first match wins, and a missing
            /// header gives null.
            /// </summary>
            private string Header(string name) => _request.Headers.FirstOrDefault(h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase))?[1];

            public override string GetKnownRequestHeader(int index) => Header(GetKnownRequestHeaderName(index));
            public override string GetUnknownRequestHeader(string name) => Header(name);
            /// <summary>
            /// Headers that ASP.NET knows by index are left out here, since it reads them through
            /// GetKnownRequestHeader.
            /// </summary>
            public override string[][] GetUnknownRequestHeaders() => _request.Headers.Where(h => GetKnownRequestHeaderIndex(h[0]) < 0).ToArray();

            public override byte[] GetPreloadedEntityBody() => _request.Body;
            public override int GetPreloadedEntityBodyLength() => _request.Body.Length;
            public override int GetTotalEntityBodyLength() => _request.Body.Length;
            /// <summary>
            /// The whole body is handed over as preloaded, so ReadEntityBody has nothing left to
            /// read and returns 0.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            public override int ReadEntityBody(byte[] buffer, int size) => 0;

            /// <summary>
            /// Only the status code is kept; the description is dropped.
            /// </summary>
            public override void SendStatus(int statusCode, string statusDescription) => Response.Status = statusCode;
            public override void SendKnownResponseHeader(int index, string value) => Response.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });
            public override void SendUnknownResponseHeader(string name, string value) => Response.Headers.Add(new[] { name, value });
            public override void SendResponseFromMemory(byte[] data, int length) => Output.Write(data, 0, length);

            public override void SendResponseFromFile(string filename, long offset, long length)
            {
                using (var file = File.OpenRead(filename))
                {
                    file.Seek(offset, SeekOrigin.Begin);
                    // A negative length means the rest of the file: a 1000-byte file at offset 200
                    // gives an 800-byte buffer, and only the count that Read returns is written.
                    var buffer = new byte[length < 0 ? file.Length - offset : length];
                    Output.Write(buffer, 0, file.Read(buffer, 0, buffer.Length));
                }
            }

            /// <summary>
            /// Nothing is flushed early; all bytes stay in Output until EndOfRequest.
            /// </summary>
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() => Done.Set();
        }
    }
}
