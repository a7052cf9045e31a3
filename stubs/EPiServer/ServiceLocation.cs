// Stand-in for Episerver CMS: the service locator and the service registration API (EPiServer.ServiceLocation).
// Written for this project from its callers; backed by Microsoft.Extensions.DependencyInjection.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.ServiceLocation
{
    public static class ServiceLocator
    {
        public static IServiceProvider Current { get; private set; }

        public static void SetServiceProvider(IServiceProvider provider) => Current = provider;
    }

    public static class ServiceProviderExtensions
    {
        public static T GetInstance<T>(this IServiceProvider provider) => (T)provider.GetInstance(typeof(T));

        public static object GetInstance(this IServiceProvider provider, Type type)
        {
            var instance = provider.GetService(type);
            if (instance == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ServiceAccessor<>))
                instance = ServiceAccessors.Create(provider, type);
            if (instance == null && !type.IsAbstract && !type.IsInterface)
                instance = ActivatorUtilities.CreateInstance(provider, type);
            if (instance == null)
                throw new ActivationException("No service is registered for " + type.FullName);
            return instance;
        }

        public static IEnumerable<T> GetAllInstances<T>(this IServiceProvider provider) => provider.GetServices<T>();

        public static bool TryGetExistingInstance<T>(this IServiceProvider provider, out T instance)
        {
            instance = (T)provider.GetService(typeof(T));
            return instance != null;
        }
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
    }

    public class ServiceConfigurationContext
    {
        public ServiceConfigurationContext(IServiceCollection services) { Services = services; }

        public IServiceCollection Services { get; }
    }

    public enum ServiceInstanceScope { Transient, Singleton, Scoped, Hybrid, HttpContext }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceConfigurationAttribute : Attribute
    {
        public ServiceConfigurationAttribute() { }

        public ServiceConfigurationAttribute(Type serviceType) { ServiceType = serviceType; }

        public Type ServiceType { get; set; }
        public ServiceInstanceScope Lifecycle { get; set; }
        public string FactoryMember { get; set; }
        public bool IncludeServiceAccessor { get; set; }
    }

    /// <summary>A property wrapper that resolves the service when first used.</summary>
    public struct Injected<T> where T : class
    {
        private T _service;

        public T Service
        {
            get => _service ?? (_service = ServiceLocator.Current.GetInstance<T>());
            set => _service = value;
        }
    }

    public interface IServiceConfigurationProvider
    {
        IServiceCollection Services { get; }
    }

    public static class ServiceCollectionRegistration
    {
        /// <summary>Registers the classes that carry [ServiceConfiguration], as the CMS does when it scans the add-ons.</summary>
        public static void AddServiceConfigurations(this IServiceCollection services, IEnumerable<Type> types)
        {
            foreach (var type in types)
            {
                foreach (ServiceConfigurationAttribute attribute in type.GetCustomAttributes(typeof(ServiceConfigurationAttribute), false))
                {
                    var serviceType = attribute.ServiceType ?? type;
                    var lifetime = attribute.Lifecycle == ServiceInstanceScope.Singleton ? ServiceLifetime.Singleton : ServiceLifetime.Transient;
                    if (!string.IsNullOrEmpty(attribute.FactoryMember))
                    {
                        var member = type.GetMember(attribute.FactoryMember).First();
                        Func<IServiceProvider, object> factory = member is System.Reflection.PropertyInfo property
                            ? (Func<IServiceProvider, object>)(_ => property.GetValue(null))
                            : _ => ((System.Reflection.MethodInfo)member).Invoke(null, null);
                        services.Add(new ServiceDescriptor(serviceType, factory, lifetime));
                    }
                    else
                    {
                        services.Add(new ServiceDescriptor(serviceType, type, lifetime));
                    }
                }
            }
        }
    }
}
