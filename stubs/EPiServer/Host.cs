// Stand-in for Episerver CMS: the services the CMS itself registers in the container before the add-ons' modules run.
using EPiServer.Core;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.Data.Dynamic.Internal;
using EPiServer.Data.SchemaUpdates;
using EPiServer.DataAbstraction;
using EPiServer.Framework.Cache;
using EPiServer.Framework.Localization;
using EPiServer.Personalization;
using EPiServer.Scheduler;
using EPiServer.Shell.Profile.Internal;
using EPiServer.Validation;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace EPiServer.Framework.Initialization
{
    public static class CmsHostServices
    {
        /// <summary>Registers the CMS's own services; the database is the connection string EPiServerDB of the configuration.</summary>
        public static IServiceCollection AddCmsHost(this IServiceCollection services, IConfiguration configuration)
        {
            var connection = new ConnectionStringOptions { Name = "EPiServerDB", ConnectionString = configuration.GetConnectionString("EPiServerDB") };
            services.TryAddSingleton(configuration);
            services.AddSingleton(connection);
            services.AddSingleton<IDatabaseExecutor, DatabaseExecutor>();
            services.AddSingleton<ScriptExecutor>();
            services.AddSingleton<DynamicDataStoreFactory, EPiServerDynamicDataStoreFactory>();
            services.AddSingleton<ISynchronizedObjectInstanceCache, ObjectInstanceCache>();
            services.AddSingleton<LocalizationService>();
            services.AddSingleton<ICurrentUiCulture, CurrentUiCulture>();
            services.AddSingleton<IScheduledJobRepository, ScheduledJobRepository>();
            services.AddSingleton<ScheduledJobExecutor>();
            services.AddSingleton<EPiServer.Framework.Serialization.IObjectSerializerFactory, EPiServer.Framework.Serialization.ObjectSerializerFactory>();
            services.AddSingleton<EPiServer.Web.Routing.IPageRouteHelper, EPiServer.Web.Routing.PageRouteHelper>();
            services.AddSingleton<IAggregatedPersonalizationEvaluator, AggregatedPersonalizationEvaluator>();
            services.AddSingleton<IContentEvents, ContentEvents>();
            services.AddSingleton<IContentTypeRepository, ContentTypeRepository>();
            services.AddSingleton<IValidationService, ValidationService>();
            services.AddSingleton<InMemoryContentRepository>();
            services.AddSingleton<IContentRepository>(s => s.GetRequiredService<InMemoryContentRepository>());
            services.AddSingleton<IContentLoader>(s => s.GetRequiredService<InMemoryContentRepository>());
            services.AddSingleton<EPiServer.Web.Routing.UrlResolver>();
            services.AddSingleton<EPiServer.Web.SiteDefinitionResolver>();
            services.AddSingleton<EPiServer.Shell.Modules.ModuleTable>();
            services.TryAddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            services.AddDataProtection();
            services.AddOptions();
            return services;
        }
    }
}
