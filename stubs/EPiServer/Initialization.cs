// Stand-in for Episerver CMS: the initialization engine (EPiServer.Framework, EPiServer.Framework.Initialization).
// It finds the [InitializableModule] classes of the loaded add-ons, orders them by [ModuleDependency],
// runs ConfigureContainer, then Initialize, and raises InitComplete, as the CMS does at start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Framework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializableModuleAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ModuleDependencyAttribute : InitializableModuleAttribute
    {
        public ModuleDependencyAttribute(params Type[] dependencies) { Dependencies = dependencies; }

        public Type[] Dependencies { get; }
    }

    public interface IInitializableModule
    {
        void Initialize(InitializationEngine context);
        void Uninitialize(InitializationEngine context);
    }
}

namespace EPiServer.ServiceLocation
{
    public interface IConfigurableModule : EPiServer.Framework.IInitializableModule
    {
        void ConfigureContainer(ServiceConfigurationContext context);
    }
}

namespace EPiServer.Framework.Initialization
{
    public class ServiceLocationHelper
    {
        internal ServiceLocationHelper() { }

        public IServiceProvider Advanced => ServiceLocator.Current;
    }

    public class InitializationEngine
    {
        private readonly List<IInitializableModule> _modules;
        private readonly List<Type> _types;

        public InitializationEngine(IEnumerable<Assembly> assemblies)
        {
            // Only the assemblies passed in are scanned, unlike the CMS, which scans the
            // assemblies of the site's bin folder.
            _types = assemblies.Distinct().SelectMany(GetLoadableTypes).ToList();
            _modules = Order(_types.Where(t => t.IsDefined(typeof(InitializableModuleAttribute), false)
                    && typeof(IInitializableModule).IsAssignableFrom(t) && !t.IsAbstract))
                .Select(t => (IInitializableModule)Activator.CreateInstance(t)).ToList();
        }

        public event EventHandler InitComplete;

        public ServiceLocationHelper Locate { get; } = new ServiceLocationHelper();

        public IEnumerable<IInitializableModule> Modules => _modules;

        public IEnumerable<Type> Types => _types;

        /// <summary>Registers the [ServiceConfiguration] classes, then runs each configurable module's ConfigureContainer.</summary>
        public void ConfigureServices(IServiceCollection services)
        {
            foreach (var type in _types)
            {
                foreach (ServiceConfigurationAttribute attribute in type.GetCustomAttributes(typeof(ServiceConfigurationAttribute), false))
                {
                    var serviceType = attribute.ServiceType ?? type;
                    // Every scope other than Singleton becomes Transient in this stub, unlike the
                    // CMS, whose per-request scopes share one instance within a request.
                    var lifetime = attribute.Lifecycle == ServiceInstanceScope.Singleton ? ServiceLifetime.Singleton : ServiceLifetime.Transient;
                    if (!string.IsNullOrEmpty(attribute.FactoryMember))
                    {
                        // the factory member's shared instance is handed out as it is; the container did not create it and does not dispose it
                        services.Add(new ServiceDescriptor(serviceType, type.GetProperty(attribute.FactoryMember).GetValue(null)));
                    }
                    else
                    {
                        services.Add(new ServiceDescriptor(serviceType, type, lifetime));
                    }
                }
            }
            var context = new ServiceConfigurationContext(services);
            foreach (var module in _modules.OfType<IConfigurableModule>())
                module.ConfigureContainer(context);
        }

        /// <summary>Sets the service locator, registers the scheduled jobs, then initializes every module in order.</summary>
        public void Initialize(IServiceProvider provider)
        {
            ServiceLocator.SetServiceProvider(provider);
            provider.GetInstance<EPiServer.DataAbstraction.IScheduledJobRepository>().RegisterJobs(_types);
            // Nothing in this stub ever calls a module's Uninitialize, unlike the CMS, which
            // uninitializes its modules at shutdown.
            foreach (var module in _modules)
                module.Initialize(this);
            InitComplete?.Invoke(this, EventArgs.Empty);
        }

        internal static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static IEnumerable<Type> Order(IEnumerable<Type> moduleTypes)
        {
            var all = moduleTypes.ToList();
            var ordered = new List<Type>();
            void Visit(Type type, HashSet<Type> path)
            {
                if (ordered.Contains(type) || !path.Add(type))
                    return;
                foreach (ModuleDependencyAttribute dependency in type.GetCustomAttributes(typeof(ModuleDependencyAttribute), true))
                    foreach (var dependencyType in dependency.Dependencies.Where(all.Contains))
                        Visit(dependencyType, path);
                ordered.Add(type);
            }
            foreach (var type in all.OrderBy(t => t.FullName))
                Visit(type, new HashSet<Type>());
            return ordered;
        }
    }
}

namespace EPiServer.Web
{
    /// <summary>The CMS's own web module; add-ons name it as a dependency.</summary>
    [EPiServer.Framework.InitializableModule]
    public class InitializationModule : EPiServer.Framework.IInitializableModule
    {
        /// <summary>
        /// Empty in this stub; in the CMS this module starts the CMS itself.
        /// </summary>
        public void Initialize(InitializationEngine context) { }
        public void Uninitialize(InitializationEngine context) { }
    }
}

namespace EPiServer.Shell
{
    /// <summary>The CMS shell's module; add-ons name it as a dependency.</summary>
    [EPiServer.Framework.InitializableModule]
    public class ShellInitialization : EPiServer.Framework.IInitializableModule
    {
        /// <summary>
        /// Empty in this stub; in the CMS it sets up the shell and its UI modules.
        /// </summary>
        public void Initialize(InitializationEngine context) { }
        public void Uninitialize(InitializationEngine context) { }
    }
}
