// Stand-in for the outside marketing services (Marketo REST API, Marketo SOAP API mktows 2_13, Silverpop/IBM/Acoustic
// Engage OAuth + XML API), written for this project's tests and sites. This file is the command line; it runs the
// stand-in until killed (Ctrl+C / SIGTERM).
//
//   mono MarketingServices.exe [--port N] [--seed FILE] [--token-seconds N] [--verbose]
//        [--marketo-client-id ID] [--marketo-client-secret S]            defaults: stub-marketo-client / stub-marketo-secret
//        [--soap-user-id ID] [--soap-encryption-key KEY]                 defaults: stub_soap_user / stub-encryption-key
//        [--silverpop-client-id ID] [--silverpop-client-secret S]        defaults: stub-silverpop-client / stub-silverpop-secret
//        [--silverpop-refresh-token T]                                   default:  stub-silverpop-refresh
//   --port 0 (the default) picks a free port. --token-seconds (default 3600) is the lifetime of issued access tokens.
//   --seed defaults to seed.json beside the program. The first line printed is "Listening on http://127.0.0.1:PORT/".
using System;
using System.Threading;

namespace MarketingServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            ServiceOptions options;
            try { options = Parse(args); }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("Usage: MarketingServices.exe [--port N] [--seed FILE] [--token-seconds N] [--verbose] " +
                    "[--marketo-client-id ID] [--marketo-client-secret S] [--soap-user-id ID] [--soap-encryption-key KEY] " +
                    "[--silverpop-client-id ID] [--silverpop-client-secret S] [--silverpop-refresh-token T]");
                return 2;
            }
            var host = new ServiceHost(options).Start();
            Console.WriteLine("Listening on " + host.BaseUrl);
            Console.WriteLine("  Marketo REST endpoint: " + host.MarketoRestUrl + "   (token: " + host.BaseUrl + "identity/oauth/token)");
            Console.WriteLine("  Marketo SOAP endpoint: " + host.MarketoSoapUrl);
            Console.WriteLine("  Silverpop pod URL:     " + host.SilverpopPodUrlPattern + "   (API: .../XMLAPI, token: .../oauth/token)");
            Console.Out.Flush();
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            host.Stop();
            return 0;
        }

        public static ServiceOptions Parse(string[] args)
        {
            var o = new ServiceOptions();
            for (var i = 0; i < args.Length; i++)
            {
                var a = args[i];
                if (a == "--verbose") { o.Verbose = true; continue; }
                if (i + 1 >= args.Length) throw new ArgumentException("Missing value for " + a);
                var v = args[++i];
                switch (a)
                {
                    case "--port": o.Port = int.Parse(v); break;
                    case "--seed": o.SeedFile = v; break;
                    case "--token-seconds": o.TokenSeconds = int.Parse(v); break;
                    case "--marketo-client-id": o.MarketoClientId = v; break;
                    case "--marketo-client-secret": o.MarketoClientSecret = v; break;
                    case "--soap-user-id": o.SoapUserId = v; break;
                    case "--soap-encryption-key": o.SoapEncryptionKey = v; break;
                    case "--silverpop-client-id": o.SilverpopClientId = v; break;
                    case "--silverpop-client-secret": o.SilverpopClientSecret = v; break;
                    case "--silverpop-refresh-token": o.SilverpopRefreshToken = v; break;
                    default: throw new ArgumentException("Unknown option " + a);
                }
            }
            return o;
        }
    }
}
