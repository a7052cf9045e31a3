using System;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    /// <summary>
    /// Interface for the wrapper class abstracting all of the Reflection methods.
    /// </summary>
    public interface IReflectionHelper
    {
        /// <summary>
        /// Returns a list of types
        /// </summary>
        /// <param name="targetType">Type to retrieve implementations for</param>
        /// <returns>IEnumerable of types which implement Target Type</returns>
        IEnumerable<Type> GetImplementations(Type targetType);

        /// <summary>
        /// Returns a generic list of instances corresponding to a string collection of services.
        /// </summary>
        /// <typeparam name="T">Target Type</typeparam>
        /// <param name="typeCollection">String IEnumerable for List of implementations</param>
        /// <returns>a list of type Target instances</returns>
        List<T> GetInstances<T>(IEnumerable<Type> typeCollection);

        /// <summary>
        /// Returns a generic instance corresponding to a service.
        /// </summary>
        /// <typeparam name="T">Target Type</typeparam>
        /// <param name="theType">Type of the implementation</param>
        /// <returns>an instance of type Target</returns>
        T GetInstance<T>(Type theType);
    }
}
