using System;
using System.Collections.Generic;
using EPiServer.Data.Dynamic;

namespace Episerver.Marketing.Connector.Framework.Services
{
    /// <summary>
    /// Interface for the wrapper class abstracting all of the Episerver.Data.Dynamic methods.
    /// </summary>
    public interface IDataStoreService
    {
        /// <summary>
        /// Retrieves a given object from the store
        /// </summary>
        /// <typeparam name="TResult">Generic type identifier for the object to return</typeparam>
        /// <param name="storeName">Store name to retrieve the type</param>
        /// <param name="id">Id of the item to retrieve</param>
        /// <returns></returns>
        TResult GetData<TResult>(string storeName, Guid id);

        /// <summary>
        /// Retrieves all objects from a defined store.
        /// </summary>
        /// <typeparam name="TResult">Generic type identifier for the object to return</typeparam>
        /// <param name="storeName">Store name to retrieve the type</param>
        /// <returns></returns>
        IEnumerable<TResult> GetAllData<TResult>(string storeName);

        /// <summary>
        /// Stores the Data to the store defined in the Data class attribute
        /// </summary>
        /// <param name="storeName">Store name for the data collection</param>
        /// <param name="data">IDynamicData derived object to be stored</param>
        /// <returns></returns>
        Guid StoreData(string storeName, IDynamicData data);

        /// <summary>
        /// Updates the Data in the store
        /// </summary>
        /// <param name="storeName">Store name for the data collection</param>
        /// <param name="id">Id of the data object to update</param>
        /// <param name="data">IDynamicData derived object to be stored</param>
        /// <returns></returns>
        bool UpdateData<TResult>(string storeName, Guid id, IDynamicData data);

        /// <summary>
        /// Removes a given object from the store.
        /// </summary>
        /// <typeparam name="TResult">Generic type identifier for the object to return</typeparam>
        /// <param name="id">Id of the item to retrieve</param>
        /// <returns></returns>
        bool DeleteData<TResult>(string storeName, Guid id);
    }
}
