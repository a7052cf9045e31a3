/*
 * Finds concrete classes that implement or extend a given type among the assemblies already loaded
 * into the current AppDomain, then builds them. Instances are created with ActivatorUtilities
 * against ServiceLocator.Current, so constructor parameters are filled from the service container.
 */
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    [ExcludeFromCodeCoverage]
    public class ReflectionHelper : IReflectionHelper
    {
        /// <summary>
        /// A logging helper used globally
        /// </summary>
        private readonly ILoggingHelper _logger;

        public ReflectionHelper()
        {
            _logger = new MarketingConnectorLoggingHelper();
        }

        /// <inheritdoc />
        public IEnumerable<Type> GetImplementations(Type targetType)
        {
            //Gather up the loaded assemblies.
            var appDomain = AppDomain.CurrentDomain;
            var assemblies = appDomain.GetAssemblies();

            var list = new List<Type>();
            foreach (var assembly in assemblies)
            {
                try
                {
                    // IsAssignableFrom also matches targetType itself, so a concrete target class
                    // is returned along with its subclasses.
                    var definedTypes = assembly.GetTypes().Where(t => targetType.IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract);
                    if (definedTypes.Any())
                        list = list.Concat(definedTypes).ToList();      
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // When one type in an assembly fails to load, that whole assembly is skipped,
                    // even its loadable types, and only the first loader error is logged.
                    _logger.Debug($"{assembly.FullName} is missing one or more dependencies: {ex.LoaderExceptions.First().Message}");
                }
            }

            return list;
        }

        /// <inheritdoc />
        public List<T> GetInstances<T>(IEnumerable<Type> typeCollection)
        {
            var instanceList = new List<T>();
            foreach (Type t in typeCollection)
            {
                try
                {
                    // Any type whose construction or cast fails is dropped silently, so the result
                    // may hold fewer items than typeCollection but keeps its order.
                    instanceList.Add((T)ActivatorUtilities.CreateInstance(ServiceLocator.Current, t, Array.Empty<object>()));
                }
                catch
                {
                    //types that can't be instantiated are skipped
                }
            }
            return instanceList;
        }

        /// <inheritdoc />
        public T GetInstance<T>(Type theType)
        {            
                // Unlike GetInstances, construction and cast errors are not caught here and reach
                // the caller.
                return (T)ActivatorUtilities.CreateInstance(ServiceLocator.Current, theType, Array.Empty<object>());          
        }
    }
}
