using System.Collections.Generic;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Services
{
    public interface IProfileService
    {
        Profile GetCurrentProfileFromSource(int sourceId);

        /// <summary>
        /// If the contact identified in cookie does not exist, it will create one (if MAI is properly implemented)
        /// </summary>
        /// <returns></returns>
        Profile GetCurrentProfile();

        bool AddProfileToList(int listId, long profileId);

        string CreateProfile(Profile newProfile);

        Profile GetProfile(int sourceId, long profileId);

        bool UpdateProfile(int sourceId, long profileId, Dictionary<string, object> fieldsToUpdate, bool addMissingColumns);

        bool RemoveProfile(int sourceId, long profileId);

        bool OptInProfile(int sourceId, long profileId);

        bool OptOutProfile(int sourceId, long profileId);
    }
}
