using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    /// <summary>
    /// Registered as the IProfileService implementation for the service locator.
    /// </summary>
    [ServiceConfiguration(typeof(IProfileService))]
    public class ProfileService : ServiceBase, IProfileService
    {
        #region fields

        private static readonly ILogger _logger = LogManager.GetLogger();
        private const string TrackingCookie = "_mkto_trk";

        private IProviderRepository _providerRepository;
        /// <summary>
        /// The repository is created on first use and then reused by this instance.
        /// </summary>
        private IProviderRepository ProviderRepository 
        { 
            get
            {
                return _providerRepository ?? (_providerRepository = new ProviderRepository());
            }
        }

        #endregion


        #region methods
        /// <summary>
        /// Add single Marketo profile to specific list
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="profileId"></param>
        /// <returns>True for success, false for failure</returns>
        public bool AddProfileToList(int listId, long profileId)
        {
            // Only the "added" status counts as success. Any other status, or an empty result,
            // gives false.
            var result = RESTService.AddLeadsToList(listId, new[] { profileId });

            if (result.Any())
            {
                return (result.FirstOrDefault(i =>
                        i.Status.Equals("added", StringComparison.OrdinalIgnoreCase)) != null);
            }

            return false;
        }

        /// <summary>
        /// Gets the profile data from Marketo, only use the tracking cookie to get the profiles. Source parameter is ignored
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public Profile GetCurrentProfileFromSource(int source)
        {
            return GetCurrentProfile();
        }

        /// <summary>
        /// Gets the profile data from Marketo, only use the tracking cookie to get the profiles.
        /// </summary>
        /// <returns>Profile</returns>
        public Profile GetCurrentProfile()
        {
            // The order matters. A value from the provider repository is looked up as a lead id
            // (IDNUM). Only when it is blank is the Marketo tracking cookie read and looked up as
            // a cookie key. If both are blank, there is no profile.
            var profileidString = ProviderRepository.GetTrackingCookie();
            if (string.IsNullOrWhiteSpace(profileidString))
            {
                profileidString = GetTrackingCookie();
                if (string.IsNullOrWhiteSpace(profileidString))
                {
                    return null;
                }
                return GetProfile(LeadKeyRef.COOKIE, profileidString);
            }

            return GetProfile(LeadKeyRef.IDNUM, profileidString);
        }

        /// <summary>
        /// Creates a new Marketo profile with data passed in
        /// </summary>
        /// <param name="newProfile"></param>
        /// <returns></returns>
        public string CreateProfile(Profile newProfile)
        {
            // Null column values are sent as null. All other values are sent as their ToString()
            // text.
            var atts = newProfile.Columns.ToDictionary(item => item.Key, item => item.Value != null ? item.Value.ToString() : null);

            // An empty lookup field is passed here, unlike UpdateProfile, which passes "id".
            var createdLead = RESTService.CreateOrUpdateLead(atts, "");

            if (!createdLead.Any())
            {
                return null;
            }

            // Returns the id of the first returned lead as text, or null when nothing came back.
            return createdLead.FirstOrDefault().Id.ToString();
        }

        /// <summary>
        /// Gets a Marketo profile
        /// </summary>
        /// <param name="sourceId">Ignored for Marketo</param>
        /// <param name="profileId"></param>
        /// <returns></returns>
        public Profile GetProfile(int sourceId, long profileId)
        {
            // Ids of zero or below return null without calling Marketo.
            if (profileId <= 0)
            {
                return null;
            }

            return GetProfile(LeadKeyRef.IDNUM, profileId.ToString());
        }

        /// <summary>
        /// Update Marketo profile based on what is passed in
        /// </summary>
        /// <param name="sourceId"></param>
        /// <param name="profileId"></param>
        /// <param name="fieldsToUpdate"></param>
        /// <param name="addMissingColumns">Ignore for Marketo</param>
        /// <returns></returns>
        public bool UpdateProfile(int sourceId, long profileId, Dictionary<string, object> fieldsToUpdate, bool addMissingColumns)
        {
            var errorMsg = string.Empty;

            if (fieldsToUpdate == null)
            {
                return false;
            }

            // A blank email is rejected with an exception rather than being sent as a cleared
            // value.
            if (fieldsToUpdate.ContainsKey("email") && string.IsNullOrWhiteSpace(Convert.ToString(fieldsToUpdate["email"])))
            {
                errorMsg = string.Format("UpdateProfile failed for profileId {0}. Email value cannot be empty", profileId);
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }
            //we need Id 
            var atts = fieldsToUpdate.ToDictionary(item => item.Key, item => item.Value != null ? item.Value.ToString() : null);
            // Add throws ArgumentException if fieldsToUpdate already holds an "id" key.
            atts.Add("id", profileId.ToString());

            // "id" is the lookup field, so Marketo matches the existing lead by this id.
            var rtn = RESTService.CreateOrUpdateLead(atts, "id");

            if (rtn != null && rtn.Any())
            {
                var leadResults = rtn.ToList();

                // Only the first result is checked. A "skipped" result with reasons throws, with
                // the reasons joined by <br/>. A "skipped" result without reasons falls through to
                // the Id check below.
                if (leadResults[0].Status.ToLower() == "skipped")
                {
                    var reasons = leadResults[0].Reasons;

                    if (reasons != null && reasons.Any())
                    {
                        var reasonBuilder = new System.Text.StringBuilder();

                        foreach (var reason in reasons)
                        {
                            reasonBuilder.AppendFormat("Code {0}, Message: {1}<br/>", reason.Code, reason.Message);
                        }

                        errorMsg = string.Format("UpdateProfile failed for profileId {0} due to the following reason(s): <br/>{1}", profileId, reasonBuilder.ToString());

                        _logger.Error(errorMsg);
                        throw new Exception(errorMsg);
                    }
                }
            }



            // True only when the first result carries a positive Id.
            return (rtn != null && rtn.Any() && rtn.ToList()[0].Id > 0);
        }

        /// <summary>
        /// Remove Marketo profile from list or Marketo instance
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="profileId"></param>
        /// <returns>True for success, false for failure</returns>
        public bool RemoveProfile(int listId, long profileId)
        {
            var errorMsg = string.Empty;

            // Ids of zero or below return false without calling Marketo.
            if (profileId <= 0)
            {
                return false;
            }

            // A positive listId removes the lead from that list only. Zero or a negative listId
            // deletes the lead itself.
            var rtn = listId > 0
                    ? RESTService.RemoveLeadsFromList(listId, new List<long> { profileId })
                    : RESTService.RemoveLeads(new List<long> { profileId });

            if (rtn != null && rtn.Any())
            {
                var operationResults = rtn.ToList();

                if (operationResults[0].Status.ToLower() == "skipped")
                {
                    var reasons = operationResults[0].Reasons;

                    if (reasons != null && reasons.Any())
                    {
                        var reasonBuilder = new System.Text.StringBuilder();

                        foreach (var reason in reasons)
                        {
                            reasonBuilder.AppendFormat("Code {0}, Message: {1}<br/>", reason.Code, reason.Message);
                        }

                        errorMsg = string.Format("RemoveProfile failed for profileId {0} due to the following reason(s): <br/>{1}", profileId, reasonBuilder.ToString());

                        _logger.Error(errorMsg);
                        throw new Exception(errorMsg);
                    }
                }
            }


            return (rtn != null && rtn.Any() && Convert.ToInt32(rtn.ToList()[0].Id) > 0);
        }

        /// <summary>
        /// Opts the profile in the list.
        /// </summary>
        /// <param name="listId">The list id</param>
        /// <param name="profileId">The lead id</param>
        /// <returns>True if successful else false.</returns>
        public bool OptInProfile(int listId, long profileId)
        {
            // Opt in is adding the lead to the list.
            return AddProfileToList(listId, profileId);
        }


        /// <summary>
        /// Opts the profile out of the list.
        /// </summary>
        /// <param name="listId">The list id</param>
        /// <param name="profileId">The profile id</param>
        /// <returns>True if successful else false.</returns>
        public bool OptOutProfile(int listId, long profileId)
        {
            // Opt out currently will be remove lead from list.
            var result = RESTService.RemoveLeadsFromList(listId, new[] { profileId });

            // True when any result has status "removed". Results with a null or empty status are
            // ignored.
            if (result.Any())
            {
                return (result.FirstOrDefault(i =>
                    !string.IsNullOrEmpty(i.Status) && i.Status.Equals("removed", StringComparison.OrdinalIgnoreCase)) != null);
            }

            return false;
        }


        /// <summary>
        /// Returns the tracking cookie of marketo on the current visitor.
        /// </summary>
        /// <returns></returns>
        public string GetTrackingCookie()
        {
            var context = HttpContext.Current;
            // There is no HttpContext outside a web request, for example on a background thread,
            // so no cookie can be read.
            if (context == null)
            {
                return null;
            }

            var cookie = context.Request.Cookies[TrackingCookie];
            // A cookie with an empty value is treated as absent.
            if (cookie != null && (!String.IsNullOrEmpty(cookie.Value)))
            {
                return cookie.Value;
            }

            return null;
        }


        public int SyncProfile(Dictionary<string, string> profileAttributes, int id = 0, string email = "", string marketoCookie = "")
        {
            var response = SOAPService.SyncLead(profileAttributes, id, email, marketoCookie, false);

            // Returns 0 when the SOAP call gives no response.
            return response == null ? 0 : response.result.leadId;
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Gets the profile for the specific key. This is done using the SOAP service.
        /// </summary>
        /// <param name="keyType">Type of the key.</param>
        /// <param name="keyValue">Value of the key.</param>
        /// <returns>The profile.</returns>
        private Profile GetProfile(LeadKeyRef keyType, string keyValue)
        {
            var response = SOAPService.GetLead(keyType, keyValue);

            if (response != null)
            {
                var leadRecord = response.result.leadRecordList.FirstOrDefault();
                if (leadRecord != null)
                {
                    // Get columns/attribs of profile.
                    var columns = leadRecord.leadAttributeList.ToDictionary(attr => attr.attrName, attr => (object)attr.attrValue);
                    columns.Add("Id", leadRecord.Id);
                    columns.Add("Email", leadRecord.Email);

                    // Add the enabled fields on Marketo that exists in Episerver, but not shown on Marketo profile because those fields doesn't have vaue altoghether.
                    var helper = new RuntimeCacheHelper();
                    // With these values the key is "forms_MAI_Integration_DataColumns_Marketo_0".
                    var cacheKey = string.Format("forms_MAI_Integration_DataColumns_{0}_{1}", "Marketo", "0");
                    var columnCacheValue = helper.Get<IEnumerable<string>>(cacheKey);
                    // On a cache miss the columns of list 0 are fetched but not stored back. Every
                    // miss therefore calls the list service again.
                    if (columnCacheValue == null)
                    {
                        var listService = new ListService();
                        columnCacheValue = listService.GetListColumns(0);
                    }

                    // Enabled columns that have no value on the lead are added as empty strings,
                    // so every known column is present in the profile.
                    foreach (var columnName in columnCacheValue)
                    {
                        if (!columns.ContainsKey(columnName))
                        {
                            columns.Add(columnName, string.Empty);
                        }
                    }

                    // Id.Value throws InvalidOperationException if the lead record has no Id.
                    return new Profile
                    {
                        Id = leadRecord.Id.Value,
                        Email = leadRecord.Email,
                        Columns = columns,
                    };

                }
            }

            return null;
        }

        #endregion
    }
}
