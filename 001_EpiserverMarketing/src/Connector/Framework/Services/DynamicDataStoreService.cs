using EPiServer.Data;
using EPiServer.Data.Dynamic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Episerver.Marketing.Connector.Framework.Services
{
    /// <summary>
    /// Wrapper service around the DDS services, helps with unit test mocking of those services so they can be easily replaced.
    /// </summary>
    public class DynamicDataStoreService : IDataStoreService
    {
        private readonly DynamicDataStoreFactory _ddsInstance;
        /// <summary>
        /// Constructor for <see cref="DynamicDataStoreService"/>
        /// </summary>
        /// <param name="ddsf"></param>
        public DynamicDataStoreService(DynamicDataStoreFactory ddsf)
        {
            _ddsInstance = ddsf;
        }

        /// <inheritdoc />
        public bool DeleteData<TResult>(string storeName, Guid externalId)
        {
            bool result = default(bool);

            DynamicDataStore store = _ddsInstance.GetStore(storeName);

            if (store != null)
            {
                // Every item in the store is loaded and scanned for the ExternalId. TResult must
                // implement IDynamicData, or the cast throws.
                var item = store.LoadAll<TResult>().FirstOrDefault(o => ((IDynamicData)o).Id.ExternalId == externalId);
                if (item != null)
                {
                    store.Delete(((IDynamicData)item).Id);
                    result = true;
                }
            }
            // Returns false both when the store is missing and when no item matches.
            return result;
        }

        /// <inheritdoc />
        public IEnumerable<TResult> GetAllData<TResult>(string storeName)
        {
            //If we find the data, send it back via IEnumerable<typeof(dataStore)>
            DynamicDataStore store = _ddsInstance.GetStore(storeName);
            var foundList = new List<TResult>();

            // A missing store yields an empty list, never null.
            if (store != null)
            {
                foundList.AddRange(store.LoadAll<TResult>());
            }

            return foundList;
        }

        /// <inheritdoc />
        public TResult GetData<TResult>(string storeName, Guid externalId)
        {
            DynamicDataStore store = _ddsInstance.GetStore(storeName);
            TResult foundItem = default(TResult);

            if (store != null)
            {
                // Returns default(TResult) when the store or the item is missing.
                foundItem = store.LoadAll<TResult>().Where(o => ((IDynamicData)o).Id.ExternalId == externalId).FirstOrDefault();
            }

            return foundItem;
        }

        /// <inheritdoc />
        public Guid StoreData(string storeName, IDynamicData data)
        {
            // Try to get the store by the given store name.
            DynamicDataStore store = _ddsInstance.GetStore(storeName);

            // If the store is null, it has likely been cleared out so we need to create it.
            if (store == null)
            {
                // The store is created from the runtime type of the first item saved into it.
                store = _ddsInstance.CreateStore(storeName, data.GetType());
            }

            Identity savedData = store.Save(data);

            return savedData.ExternalId;
        }

        /// <inheritdoc />
        public bool UpdateData<TResult>(string storeName, Guid externalId, IDynamicData data)
        {
            bool retval = default(bool);
            DynamicDataStore store = _ddsInstance.GetStore(storeName);

            if (store != null)
            {
                // Returns true whenever the store exists, without checking that externalId was
                // already present.
                store.Save(data, externalId);

                retval = true;
            }

            return retval;
        }
    }

}
