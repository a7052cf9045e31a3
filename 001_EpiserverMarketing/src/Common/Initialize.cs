using Episerver.Marketing.Common.Cookies;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Episerver.Marketing.Common
{
    /// <summary>
    /// Registers the plain cookie reader and writer; the marketing connector framework replaces them with encrypted ones.
    /// </summary>
    [InitializableModule]
    public class Initialize : IConfigurableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.TryAddSingleton<ICookieWriter, CookieWriter>();
            context.Services.TryAddSingleton<ICookieReader, CookieReader>();
        }

        void IInitializableModule.Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
