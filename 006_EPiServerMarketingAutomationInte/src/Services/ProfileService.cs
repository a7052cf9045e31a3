using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    /// <summary>
    /// The recipients (profiles) of the Engage databases; the current visitor is the one whose visitor key the tracking cookie holds
    /// </summary>
    public class ProfileService : ServiceBase, IProfileService
    {
        public ProfileService() : base(null) { }

        /// <summary>
        /// Gets the current visitor's recipient in a database or contact list, or null when the visitor is not in it
        /// </summary>
        public Profile GetCurrentProfileFromSource(int sourceId)
        {
            var visitorKey = CookieHelper.GetCurrentVisitorKey();
            return visitorKey == null ? null : ToProfile(CallAPIMethod<SelectRecipientDataResponse>(new SelectRecipientDataRequest { ListID = sourceId, VisitorKey = visitorKey }));
        }

        /// <summary>
        /// Gets the current visitor's recipient in the first shared database that has the visitor
        /// </summary>
        public Profile GetCurrentProfile()
        {
            if (CookieHelper.GetCurrentVisitorKey() == null)
            {
                return null;
            }
            return SilverpopProvider.Services.ListService.GetDatabases().Select(database => GetCurrentProfileFromSource(database.Id)).FirstOrDefault(profile => profile != null);
        }

        public bool AddProfileToList(int listId, long profileId)
        {
            return CallAPIMethod<AddContactToContactListResponse>(new AddContactToContactListRequest { ListID = listId, RecipientID = profileId }).WasSuccessful;
        }

        /// <summary>
        /// Not supported: an Engage recipient is created in a database, see <see cref="SyncProfile"/>
        /// </summary>
        public string CreateProfile(Profile newProfile)
        {
            throw new NotSupportedException();
        }

        public Profile GetProfile(int sourceId, long profileId)
        {
            return ToProfile(CallAPIMethod<SelectRecipientDataResponse>(new SelectRecipientDataRequest { ListID = sourceId, RecipientID = profileId }));
        }

        /// <summary>
        /// Updates the recipient's columns (Engage ignores the columns a database does not have)
        /// </summary>
        public bool UpdateProfile(int sourceId, long profileId, Dictionary<string, object> fieldsToUpdate, bool addMissingColumns)
        {
            var request = new UpdateRecipientRequest
            {
                ListID = sourceId,
                RecipientID = profileId,
                Columns = fieldsToUpdate.Select(field => new Column(field.Key, field.Value == null ? null : field.Value.ToString())).ToList()
            };
            return CallAPIMethod<UpdateRecipientResponse>(request).WasSuccessful;
        }

        /// <summary>
        /// Removes the recipient from a contact list, or from a database altogether
        /// </summary>
        public bool RemoveProfile(int sourceId, long profileId)
        {
            var profile = GetProfile(sourceId, profileId);
            return profile != null && CallAPIMethod<RemoveRecipientResponse>(new RemoveRecipientRequest { ListID = sourceId, Email = profile.Email }).WasSuccessful;
        }

        public bool OptInProfile(int sourceId, long profileId)
        {
            var request = new AddRecipientRequest { ListID = sourceId, RecipientID = profileId, UpdateIfFound = true, CreatedFrom = CreationSource.OPTED_IN };
            return CallAPIMethod<AddRecipientResponse>(request).WasSuccessful;
        }

        public bool OptOutProfile(int sourceId, long profileId)
        {
            return CallAPIMethod<OptOutRecipientResponse>(new OptOutRecipientRequest { ListID = sourceId, RecipientId = profileId }).WasSuccessful;
        }

        /// <summary>
        /// Adds the recipient to a database or contact list, or updates it when found (by its key columns or the current visitor's key)
        /// </summary>
        /// <returns>The recipient's id</returns>
        /// <exception cref="SilverpopException">Engage refused the recipient</exception>
        public long SyncProfile(int listId, Dictionary<string, string> profileAttributes)
        {
            var response = CallAPIMethod<AddRecipientResponse>(new AddRecipientRequest
            {
                ListID = listId,
                UpdateIfFound = true,
                CreatedFrom = CreationSource.OPTED_IN,
                VisitorKey = CookieHelper.GetCurrentVisitorKey(),
                Columns = profileAttributes.Select(attribute => new Column(attribute.Key, attribute.Value)).ToList()
            });
            if (!response.WasSuccessful)
            {
                throw new SilverpopException(response.Fault.FaultString, response.Fault.FaultDetailError);
            }
            return response.RecipientId;
        }

        private static Profile ToProfile(SelectRecipientDataResponse response)
        {
            if (!response.WasSuccessful)
            {
                return null;
            }
            var columns = new Dictionary<string, object> { ["EMAIL"] = response.Email };
            foreach (var column in response.Columns ?? new List<Column>())
            {
                columns[column.Name] = column.Value;
            }
            return new Profile { Id = long.Parse(response.RecipientId), Email = response.Email, Columns = columns };
        }
    }
}
