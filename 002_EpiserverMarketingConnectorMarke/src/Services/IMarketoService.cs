using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Marketo.Services.REST;
using System;
using Responses = Episerver.Marketing.Connector.Marketo.Services.REST.Responses;

namespace Episerver.Marketing.Connector.Marketo.Services
{
    public interface IMarketoService
    {
        /// <param name="ignoreCache"></param>
        /// <returns>The OAuth Access token from Marketo. The token is cached based on ExpiresIn minus 100s</returns>
        string GetOAuthToken(Guid instanceId, bool ignoreCache);

        /// <summary>
        /// Calls and retireves an OAuth Authentication token from Marketo
        /// </summary>
        /// <returns>The OAuth Access token from Marketo. The token is cached based on ExpiresIn minus 100s</returns>
        string GetOAuthToken(ConnectorCredentials credentials, bool ignoreCache);

        /// <summary>
        /// Get lead schema fields metadata
        /// The standard fields are always retrieved
        /// To retrieve custom fields create the associated Json contract in this assembly
        /// </summary>
        /// <returns>Lead schema field metadata</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.DescribeResult> Describe(Guid instanceId);

        /// <summary>
        /// Retrieves a list of lists based on the optional filters
        /// </summary>
        /// <param name="listIds">Get lists by their IDs (defaults to all results)</param>
        /// <param name="listNames">Get lists by their names (defaults to all results)</param>
        /// <param name="programNames">Get lists by their program names (defaults to all results)</param>
        /// <param name="workspaceNames">Get lists by their inside these workspaces. NOTE: Default workspace is always returned if this param is empty</param>
        /// <param name="batchSize">Max number of records returned (between 1 and 300, default is 300)</param>
        /// <param name="nextPageToken">Passing in NextPageToken with BatchSize, gets the next page of results to iterate through records (default is first page/empty)</param>
        /// <returns>The list based on the filter selected with Name, Description, Program Name if applicable, and CreatedTime/UpdatedTime</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.ListResult> GetLists(
            Guid instanceId,
            ref string nextPageToken,
            int batchSize = 0,
            System.Collections.Generic.IEnumerable<long> listIds = null,
            System.Collections.Generic.IEnumerable<string> listNames = null,
            System.Collections.Generic.IEnumerable<string> programNames = null,
            System.Collections.Generic.IEnumerable<string> workspaceNames = null);

        /// <summary>
        /// Creates/Updates a single lead in marketo.
        /// </summary>
        /// <param name="instanceId">The marketing connector instance id</param>
        /// <param name="leadAttributes">Single lead info to be sent to Marketo</param>
        /// <param name="lookupField">The field to lookup the lead by.
        ///     Email  Syncronize member record to a matching person record by matching the Email field with the person record.
        ///     _marketoGUID -  Syncronize member record to a matching person record by matching the  Munchkin ID with the person record
        /// </param>
        /// <param name="action">An enum of action options for syncronizing lead to marketo
        ///     createOrUpdate    Create the lead if they don’t exist, or update them if they do. (default)
        ///     createOnly        Only creates new leads. Leaves existing leads as they were.
        ///     updateOnly        Only updates existing leads. Leads that don’t already exist are skipped and a reason of item not found on the Lead is returned
        ///     createDuplicate   If the Lead already exists, create a new Lead with the same values (only applicable where the value of lookupFieldis email)
        /// </param>
        /// <returns>The lead results from Marketo</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.LeadResult> CreateOrUpdateLead(
            Guid instanceId,
            System.Collections.Generic.Dictionary<string, string> leadAttributes, string lookupField, LeadAction action);

        /// <summary>
        /// Gets a lead
        /// </summary>
        /// <param name="leadId">The lead to get</param>
        /// <param name="fields">The fields to retrieve for this lead</param>
        System.Collections.Generic.IEnumerable<Responses.Results.LeadResult> GetLeadById(
            Guid instanceId, long leadId, System.Collections.Generic.IEnumerable<string> fields = null);

        /// <summary>
        /// Gets a lead by filter type
        /// </summary>
        /// <param name="filterType">Type of the filter. use the describe method to get the types or use the API to find the possible filter types</param>
        /// <param name="filterValues">The values to query lead for</param>
        /// <param name="batchSize">Max number of records returned (between 1 and 300, default is 300)</param>
        /// <param name="fields">The fields to retrieve for this lead</param>
        System.Collections.Generic.IEnumerable<Responses.Results.LeadResult> GetLeadsByFilterType(Guid instanceId, string filterType, System.Collections.Generic.IEnumerable<string> filterValues, ref string nextPageToken,
            int batchSize = 0, System.Collections.Generic.IEnumerable<string> fields = null);


        /// <summary>
        /// Adds the leads to list. This call is batched in 300 lead increments.
        /// </summary>
        /// <param name="listId">The list id to add the leads to</param>
        /// <param name="leadIds">The leads to add to the list</param>
        /// <returns>The result of the operation</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.ListOperationResult> AddLeadsToList
        (Guid instanceId, long listId, System.Collections.Generic.IEnumerable<long> leadIds);

        /// <summary>
        /// Checks whether leads are members of a list or not.
        /// </summary>
        /// <param name="leadIds">Comma delimited ids of the leads to check</param>
        /// <param name="listId">The list id to check membership in</param>
        /// <returns>The membership result per lead</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.ListOperationResult> MemberOfList
        (Guid instanceId, string leadIds, long listId);

        /// <summary>
        /// Associates the munchkin cookie on the visiting machine to a known lead passed by marketo ID
        /// </summary>
        /// <param name="leadId">The known marketo id to associate to the marketo munchkinId cookie</param>
        /// <param name="cookie">The encoded munchkin id</param>
        /// <returns>
        /// True - Cookie was successfully associated
        /// False - Failed to associate
        /// </returns>
        bool AssociateLeadToMunchkinCookie(Guid instanceId, long leadId, string cookie);

        /// <summary>
        /// Requests the Campaign.
        /// </summary>
        /// <param name="campaignId">The campaign id to trigger a send campaign event to the identified leads</param>
        /// <param name="leadIds">The lead ids for the campaign to target</param>
        /// <param name="tokens">Dictionary of tokenName and token value<example>var tokenName="my.key"</example>.</param>
        /// <returns>The email campaign record</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.CampaignResult> RequestCampaign(Guid instanceId, int campaignId, 
            System.Collections.Generic.IEnumerable<long> leadIds, System.Collections.Generic.Dictionary<string, string> tokens = null);

        /// <summary>
        /// Schedules the campaign run at a datetime. Otherwise execute ASAP
        /// </summary>
        /// <param name="tokens">List of tokenName and token value<example>var tokenName="my.key"</example>.</param>
        /// <returns>The scheduled campaign record</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.CampaignResult> ScheduleCampaign(Guid instanceId, int campaignId, DateTime? runAt, 
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> tokens = null);

        /// <summary>
        /// Create an email template
        /// </summary>
        /// <param name="name">The name of the new template, max 1025 chars</param>
        /// <param name="content">
        /// The new template content, HTML code with or without nav-studio elements, for example:
        /// &lt;p class="<strong>mktEditableSection</strong>" > some text 
        /// &lt;/div> .
        /// </param>
        /// <param name="folder">Object containing the parent folder properties and is specified as {Folder: {type: "Folder", id: numeric folder id }}.
        /// The API does not validate if the folder id references a Folder or a Program, the created resource may be placed at an unexpected location if this is not correctly specified</param>
        /// <param name="description">The optional new template description, max 2048 chars</param>
        /// <returns>The ID of the new or updated template.</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.EmailTemplateResult> CreateEmailTemplate(Guid instanceId, string name, string content, 
            System.Collections.Generic.Dictionary<string, object> folder, string description = "");

        /// <summary>
        /// Creates/Updates the email template with a new Name/Description
        /// </summary>
        /// <param name="id">The email template to update</param>
        /// <param name="name">Update the name of email template</param>
        /// <param name="description">Update the description of email template</param>
        System.Collections.Generic.IEnumerable<Responses.Results.EmailTemplateResult> UpdateEmailTemplate(Guid instanceId, int id, string name = "", string description = "");

        /// <summary>
        /// Gets an email template via lookup fields
        /// </summary>
        /// <param name="lookupCriteria">Search for email template by lookup criteria. </param>
        /// <returns>Email Template found either by Id, or By name. All matches found. </returns>
        System.Collections.Generic.IEnumerable<Responses.Results.EmailTemplateResult> GetEmailTemplate(Guid instanceId, AssetLookupCriteria lookupCriteria);

        /// <summary>
        /// Retrieve email templates
        /// </summary>
        /// <param name="maxReturn">Maximum number of items to be returned per page (range = 1-200, default = 200)</param>
        /// <returns>A page of email templates</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.EmailTemplateResult> GetEmailTemplates(Guid instanceId, int maxReturn);

        /// <summary>
        /// Get email template content
        /// </summary>
        /// <param name="id">The email template to get content from</param>
        /// <returns>An email template shell with the content of the template</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.EmailTemplateResult> GetEmailTemplateContent(Guid instanceId, int id);

        /// <summary>
        /// Updates the email template content
        /// </summary>
        /// <param name="id">The email template to update content for</param>
        /// <param name="content">
        /// The new template content, HTML code with or without nav-studio elements, for example.:
        /// &lt;div class ="mktEditableSection"> some text&lt;br /> &lt;/div> </param>
        /// <returns>The content for the newly updated email template shell</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.EmailTemplateResult> UpdateEmailTemplateContent(Guid instanceId, int id, string content);

        /// <summary>
        /// Deletes the email template
        /// </summary>
        /// <param name="id">The email template to delete
        /// Email template being deleted must not be used by a draft or approved main asset, such as a form, landing page, email template, or campaign.
        /// </param>
        /// <returns>The id of the deleted email template / Or Nothing if the email template was not found</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.EmailTemplateResult> DeleteEmailTemplate(Guid instanceId, int id);


        /// <summary>
        /// Gets a folder via lookup fields
        /// </summary>
        /// <param name="lookupCriteria">Search field to find folder. Valid fields are &apos;Id' and &apos;Name&apos; - Name is typically only used for finding &apos;Folders</param>
        /// <returns>List of folders matching the id/name searched for</returns>
        System.Collections.Generic.IEnumerable<Responses.Results.FolderResult> GetFolder(Guid instanceId, FolderLookupCriteria lookupCriteria);

        /// <param name="rootFolder">Optional. If provided will return nested folders under that rootFolder. </param>
        /// <param name="maxReturn">Optional. Maximum number of items to be returned per page (range = 1-200, default = 200). Specify a single result to return the value nearest the maximum provided based on available folders</param>
        /// <param name="maxDepth">Optional. Maximum number of nested folders that can be returned (range = 1-10, default = 10).</param>
        System.Collections.Generic.IEnumerable<Responses.Results.FolderResult> GetFolders(Guid instanceId, System.Collections.Generic.Dictionary<string, object> rootFolder, int maxReturn, int maxDepth);

        /// <summary>
        /// Checks to see if we are authenticated with the provided information
        /// </summary>
        /// <returns>True/False</returns>
        bool IsAuthenticated(ConnectorCredentials credentials);
    }
}
