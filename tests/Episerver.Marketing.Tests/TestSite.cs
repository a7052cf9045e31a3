/*
 * Starts add-ons the way the CMS does. An in-memory configuration holds the connection string plus
 * the given settings, a ServiceCollection goes through AddCmsHost and the initialization engine,
 * and the built provider becomes the global ServiceLocator. Unless told not to, it first empties
 * the database by dropping every table. NextRequest copies Set-Cookie values from one request into
 * the Cookie header of the next, so one visitor persists across requests. Test parallelization is
 * off for the whole assembly because the database, ServiceLocator and current request are shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Episerver.Marketing.Tests
{
    /// <summary>
    /// Starts the add-ons as the CMS does (host services, initialization engine) on an emptied test database,
    /// with one visitor whose cookies are carried from request to request.
    /// </summary>
    public sealed class TestSite
    {
        /// <summary>
        /// EPISERVER_TEST_DB, when set, replaces the local default.
        /// </summary>
        public static string ConnectionString =>
            Environment.GetEnvironmentVariable("EPISERVER_TEST_DB") ?? "Server=localhost;User ID=episerver_test;Password=episerver;Database=episerver_test";

        /// <summary>
        /// Maps a cookie name to its unescaped value; a later Set-Cookie with the same name
        /// overwrites the earlier value.
        /// </summary>
        private readonly Dictionary<string, string> _cookies = new Dictionary<string, string>();

        public TestSite(IDictionary<string, string> settings = null, bool emptyDatabase = true, Action<IServiceProvider> beforeInitialize = null, params Assembly[] addOns)
        {
            if (emptyDatabase)
                EmptyDatabase();
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:EPiServerDB"] = ConnectionString }
                    .Concat(settings ?? new Dictionary<string, string>()))
                .Build();
            var services = new ServiceCollection();
            services.AddCmsHost(configuration);
            // The connector framework's assembly is always scanned, and the add-ons are appended
            // after it.
            Engine = new InitializationEngine(new[] { typeof(Connector.Framework.MarketingConnectorInitialization).Assembly }.Concat(addOns));
            Engine.ConfigureServices(services);
            Services = services.BuildServiceProvider();
            ServiceLocator.SetServiceProvider(Services);
            // A request exists before beforeInitialize runs and before the engine initializes.
            NextRequest();
            beforeInitialize?.Invoke(Services);
            Engine.Initialize(Services);
        }

        public InitializationEngine Engine { get; }

        public IServiceProvider Services { get; }

        public HttpContext HttpContext => Services.GetRequiredService<IHttpContextAccessor>().HttpContext;

        public T Get<T>() => Services.GetInstance<T>();

        /// <summary>Ends the current request, keeping the cookies it set, and starts the visitor's next one.</summary>
        public HttpContext NextRequest()
        {
            var accessor = Services.GetRequiredService<IHttpContextAccessor>();
            // On the first call there is no context yet, so nothing is carried over.
            foreach (var header in accessor.HttpContext?.Response.Headers["Set-Cookie"].ToArray() ?? new string[0])
            {
                // Only the name=value part before the first ';' is kept, split at the first '='
                // alone, so 'a=b=c; path=/' gives name a and value b=c.
                var pair = header.Split(';')[0].Split(new[] { '=' }, 2);
                _cookies[pair[0]] = Uri.UnescapeDataString(pair[1]);
            }
            var context = new DefaultHttpContext { RequestServices = Services };
            context.Request.Headers["Cookie"] = string.Join("; ", _cookies.Select(c => c.Key + "=" + Uri.EscapeDataString(c.Value)));
            accessor.HttpContext = context;
            return context;
        }

        /// <summary>
        /// Drops every table in the connection's database, not just their rows.
        /// </summary>
        public static void EmptyDatabase()
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                var tables = new List<string>();
                using (var command = new MySqlCommand("SHOW TABLES", connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        tables.Add(reader.GetString(0));
                foreach (var table in tables)
                    using (var command = new MySqlCommand("DROP TABLE `" + table + "`", connection))
                        command.ExecuteNonQuery();
            }
        }
    }
}
