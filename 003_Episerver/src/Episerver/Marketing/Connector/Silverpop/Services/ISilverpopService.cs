using Episerver.Marketing.Connector.Framework.Data;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;


using Episerver.Marketing.Connector.Silverpop.Services.Apis;
using Episerver.Marketing.Connector.Silverpop.Domain;
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using Episerver.Marketing.Connector.Silverpop.APIs.Handlers;
using static Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel.XMLDocumentResponse;
using Episerver.Marketing.Connector.Silverpop.APIs;

namespace Episerver.Marketing.Connector.Silverpop.Services
{
    /// <summary>
    /// This is the interface needed for a Silverpop client connection.
    /// </summary>
    public interface ISilverpopService
    {
        /// <summary>
        /// Returns all a list of all the visible database lists.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDataList> GetDatabases(Guid instanceId);
        /// <summary>
        /// This returns contact lists the way GetDatabases returns databases: as IDataList values
        /// carrying only Id, Name and ParentName.
        /// </summary>
        IEnumerable<IDataList> GetContactLists(Guid instanceId);

        /// <summary>
        /// Returns a list of all the columns associated with given list identifier
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="listID"></param>
        /// <returns></returns>
        IEnumerable<Column> GetColumns(Guid instanceId, long listID);

        /// <summary>
        /// Calls the Silverpop Add Recipient API method to update/insert a human profile in Silverpop
        /// </summary>
        /// <param name="syncFields">The list of SyncFields to map to human profile attributes</param>
        string SaveObject(Guid instanceId, long databaseId, Dictionary<string, string> profileAttributes, List<Column> syncFields);
        /// <summary>
        /// The object id here is a string, while list and database ids elsewhere in this interface
        /// are long.
        /// </summary>
        Dictionary<string, string> GetObjectAttributes(Guid instanceId, string id);
        /// <summary>
        /// This needs an existing profile id plus the email. contactListId is a contact list id,
        /// not the database id that SaveObject takes.
        /// </summary>
        string AddToContactList(Guid instanceId, long contactListId, string profileId, string Email);


        /// <summary>
        /// Gets the tracking script from Silverpop and passes it back to be saved in the database
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        string GetDefaultWebTrackingCode(Guid instanceId);

        /// <summary>
        /// Calls a connect session and pings the Silverpop
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        AuthenticationResponse Authenticate(Guid instanceId);

        /// <summary>
        /// Calls a connect session and pings the Silverpop
        /// </summary>
        /// <param name="credentials"></param>
        /// <returns></returns>
        AuthenticationResponse Authenticate(ConnectorCredentials credentials);
    }
}
