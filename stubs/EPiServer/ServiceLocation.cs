// Stand-in for Episerver CMS: the service locator and the service registration API (EPiServer.ServiceLocation).
// Written for this project from its callers; backed by Microsoft.Extensions.DependencyInjection.
using System;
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
                instance = Delegate.CreateDelegate(type, provider, typeof(ServiceProviderExtensions).GetMethod(nameof(GetInstance), new[] { typeof(IServiceProvider) })
                    .MakeGenericMethod(type.GetGenericArguments()[0]));
            if (instance == null && !type.IsAbstract && !type.IsInterface)
                instance = ActivatorUtilities.CreateInstance(provider, type);
            // This stub throws InvalidOperationException when nothing can be resolved, unlike the
            // CMS locator, which throws its ActivationException.
            if (instance == null)
                throw new InvalidOperationException("No service is registered for " + type.FullName);
            return instance;
        }

        public static bool TryGetExistingInstance<T>(this IServiceProvider provider, out T instance)
        {
            instance = (T)provider.GetService(typeof(T));
            return instance != null;
        }
    }

    public class ServiceConfigurationContext
    {
        public ServiceConfigurationContext(IServiceCollection services) { Services = services; }

        public IServiceCollection Services { get; }
    }

    public enum ServiceInstanceScope { Transient, Singleton }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceConfigurationAttribute : Attribute
    {
        public ServiceConfigurationAttribute() { }

        public ServiceConfigurationAttribute(Type serviceType) { ServiceType = serviceType; }

        public Type ServiceType { get; set; }
        public ServiceInstanceScope Lifecycle { get; set; }
        public string FactoryMember { get; set; }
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

}
