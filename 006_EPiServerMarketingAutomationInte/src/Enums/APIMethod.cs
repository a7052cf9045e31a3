using static EPiServer.MarketingAutomationIntegration.Silverpop.Attributes;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
    /// <summary>
    /// Represents all Silverpop API methods (some are not currently implemented) https://developer.silverpop.com/restAPIGuide/index.html#getListMetaData.htm
    /// </summary>
    public enum APIMethod
    { 
        /// <summary>
        /// The AddContactToProgram API method adds a contact to a predefined Automation Program.
        /// </summary>
        [RequiresAuthentication(true)]
        AddContactToProgram,
        /// <summary>
        /// The AddContactList API method is used to add a list of contacts into a mailing list. This method does not support database insertions.
        /// </summary>
        AddContactList,
        /// <summary>
        /// The AddContactToContactList API method is used to add a single contact to a contact list.
        /// </summary>
        [RequiresAuthentication(true)]
        AddContactToContactList,
        /// <summary>
        /// The AddDCRuleset API method creates a new Data Cleansing Ruleset from an XML document.
        /// </summary>
        AddDCRuleset,
        /// <summary>
        /// The AddListColumn API method allows you to add columns to a list. You can add a single column or multiple columns.
        /// </summary>
        AddListColumn,
        /// <summary>
        /// The AddRecipient API method inserts new Contacts into IBM Watson Marketing Engage. Use this method to add Contacts one Contact at a time. To add groups of Contacts, use the ImportList API.
        /// </summary>
        AddRecipient,
        /// <summary>
        /// The CreateContactList API method creates a new Contact list from an XML document.
        /// </summary>
        CreateContactList,
        /// <summary>
        /// The CalculateQuery API method queries database tables using SQLLite techniques.
        /// </summary>
        CalculateQuery,
        /// <summary>
        /// The CreateQuery API method executes a database query.
        /// </summary>
        CreateQuery,
        /// <summary>
        /// The CreateTable API method creates a new Contact table in IBM Watson MarketingEngage.
        /// </summary>
        CreateTable,
        /// <summary>
        /// The DeleteDCRuleset API method deletes an existing Data Cleansing Ruleset. You can only delete Data Cleansing Rulesets that were created by using the API. You cannot delete a Data Cleansing Ruleset that was created by using the Data Cleansing feature set.
        /// </summary>
        DeleteDCRuleset,
        /// <summary>
        /// The DeleteJob API method deletes a job and its output from the system. Use this method to manage your account space.
        /// </summary>
        DeleteJob,
        /// <summary>
        /// The DeleteRelationalTableData API method executes a delete row function against one of your IBM Watson Marketing Engage relational databases.
        /// </summary>
        DeleteRelationalTableData,
        /// <summary>
        /// The DeleteTable API method deletes a Contact database that was created by using IBM Watson Marketing Engage.
        /// </summary>
        DeleteTable,
        /// <summary>
        /// The DoubleOptInRecipient API method double opts-in an existing Contact record. When you use this method, the specified Contact’s Opt-In Status (visOptIn500) is set to TRUE and the Opt-In Timestamp (OptInDate) field is set to the current date and time.
        /// </summary>
        DoubleOptInRecipient,
        /// <summary>
        /// The ExportDCRuleset API method exports the sequence list of a ruleset in Data Cleansing.
        /// </summary>
        ExportDCRuleset,
        /// <summary>
        /// The ExportList API method exports the Contacts from a mailing list. The method returns a Job ID. The job ID is valid for 30 days.
        /// </summary>
        ExportList,
        /// <summary>
        /// The ExportMailingTemplate API method exports a mailing template.
        /// </summary>
        ExportMailingTemplate,
        /// <summary>
        /// The ExportTable API method exports Contact database records.
        /// </summary>
        ExportTable,
        /// <summary>
        /// The ForwardToFriend API method forwards an existing mailing to another person.
        /// </summary>
        ForwardToFriend,
        /// <summary>
        /// The GetAggregateTrackingForMailing API method returns the number of mailings that were sent, the number of mailings that failed to send, and the number of emailings successfully delivered.
        /// </summary>
        GetAggregateTrackingForMailing,
        /// <summary>
        /// The GetAggregateTrackingForOrg API method returns the number of mailings that were sent for your organization during a specified period of time.
        /// </summary>
        GetAggregateTrackingForOrg,
        /// <summary>
        /// The GetAggregateTrackingForUser API method returns the number of mailings a user sent during a specified period of time.
        /// </summary>
        GetAggregateTrackingForUser,
        /// <summary>
        /// The GetContactMailingDetails API method returns all delivery information about a contact receiving a specific mailing.
        /// </summary>
        GetContactMailingDetails,
        /// <summary>
        /// The GetContactScores API method retrieves RTDM card scores for a specific group of Contacts. 
        /// </summary>
        [RequiresAuthentication(true)]
        GetContactScores,
        /// <summary>
        /// The GetDCRuleset API method retrieves the XML document of an existing ruleset in Data Cleansing.
        /// </summary>
        GetDCRuleset,
        /// <summary>
        /// The GetFolderPath API method returns the complete folder path that is associated with a specific campaign. 
        /// </summary>
        GetFolderPath,
        /// <summary>
        /// The GetJobStatus API method checks on the status of an export job and returns a Job ID for Export.
        /// </summary>
        GetJobStatus,
        /// <summary>
        /// The GetListMetaData API method returns information about a list. 
        /// </summary>
        [RequiresAuthentication(true)]
        GetListMetaData,
        /// <summary>
        /// The GetLists API method returns an array of Contact and Query Lists in IBM Watson Marketing Engage.
        /// </summary>
        [RequiresAuthentication(true)]
        GetLists,
        /// <summary>
        /// The GetMailingTemplates API method retrieves an array of all email, landing page, or survey templates.
        /// </summary>
        [RequiresAuthentication(true)]
        GetMailingTemplates,
        /// <summary>
        /// The GetMessageGroupDetails API method returns the list of messages associated with a specified message group. 
        /// </summary>
        GetMessageGroupDetails,
        /// <summary>
        /// The GetPrograms API method retrieves an array of the programs in IBM Watson Marketing Engage.
        /// </summary>
        [RequiresAuthentication(true)]
        GetPrograms,
        /// <summary>
        /// The GetProgramsByContact API method retrieves an array of the programs that a contact is participating in.
        /// </summary>
        [RequiresAuthentication(true)]
        GetProgramsByContact,
        /// <summary>
        /// The GetReportIDByDate API method returns the report ID when you specify a delivery date.
        /// </summary>
        GetReportIDByDate,
        /// <summary>
        /// The GetSentMailingsForList API method returns the number of each type of mailing sent to the named list during a specified period of time.
        /// </summary>
        GetSentMailingsForList,
        /// <summary>
        /// The GetSentMailingsForOrg API method returns the number of each type of mailing sent to the organization during a specified period of time.
        /// </summary>
        GetSentMailingsForOrg,
        /// <summary>
        /// The GetSentMailingsForUser API method returns the number of each type of mailing sent the user during a specified period of time.
        /// </summary>
        GetSentMailingsForUser,
        /// <summary>
        /// The GetScoringModels API method retrieves an array of all RTDM scoring models.
        /// </summary>
        [RequiresAuthentication(true)]
        GetScoringModels,
        /// <summary>
        /// The ImportDCRuleset API method imports a sequence list for a ruleset in Data Cleansing.
        /// </summary>
        ImportDCRuleset,
        /// <summary>
        /// The ImportList API method creates an import job in IBM Watson Marketing Engage.
        /// </summary>
        ImportList,
        /// <summary>
        /// The ImportTable API method creates an import job in IBM Watson Marketing Engage.
        /// </summary>
        ImportTable,
        /// <summary>
        /// The InsertUpdateRelationalTable API method executes an insert or update row function against one of your IBM Watson Marketing Engage relational databases.
        /// </summary>
        InsertUpdateRelationalTable,
        /// <summary>
        /// The JoinTable API method joins Contact data in the Contact database with Order or Transaction data in a Relational database.
        /// </summary>
        JoinTable,
        /// <summary>
        /// The ListDCRulesetsForMailing API enables you to list the Data Cleansing rulesets associated with a given mailing.
        /// </summary>
        ListDCRulesetsForMailing,
        /// <summary>
        /// The ListRecipientMailings API method returns a list of mailings about a Contact.
        /// </summary>
        ListRecipientMailings,
        /// <summary>
        /// The Login API method logs a Contact into the session and returns a JSESSIONID. You use the JSESSIONID as a parameter in all subsequent API calls.
        /// </summary>
        Login,
        /// <summary>
        /// The Logout API method logs a Contact out of the system.
        /// </summary>
        Logout,
        /// <summary>
        /// The OptOutRecipient API method opts-out a contact from receiving mailings from the recipient's database.
        /// </summary>
        OptOutRecipient,
        /// <summary>
        /// The PreviewMailing API method returns an array of mailings.
        /// </summary>
        [RequiresAuthentication(true)]
        PreviewMailing,
        /// <summary>
        /// The PurgeData API method removes an entire IBM Watson Marketing Engage mailing list.
        /// </summary>
        PurgeData,
        /// <summary>
        /// The PurgeTable API method removes an IBM Watson Marketing Engage mailing table. Clear data prior to using this method.
        /// </summary>
        PurgeTable,
        /// <summary>
        /// The RawRecipientDataExport API method launches a raw contact data export job for a mailing.
        /// </summary>
        RawRecipientDataExport,
        /// <summary>
        /// The RemoveRecipient API method removes a single recipient from a specified Contact list.
        /// </summary>
        [RequiresAuthentication(true)]
        RemoveRecipient,
        /// <summary>
        /// The ReplaceDCRuleset API method imports a ruleset in Data Cleansing.
        /// </summary>
        ReplaceDCRuleset,
        /// <summary>
        /// The SaveMailing API method saves a mailing.
        /// </summary>
        [RequiresAuthentication(true)]
        SaveMailing,
        /// <summary>
        /// The ScheduleMailing API method schedules a mailing.
        /// </summary>
        ScheduleMailing,
        /// <summary>
        /// The SelectRecipientData API method returns column data for the specified Contacts in a mailing.
        /// </summary>
        SelectRecipientData,
        /// <summary>
        /// The SendMailing API method sends a pre-created mailing.
        /// </summary>
        SendMailing,
        /// <summary>
        /// The SetColumnValue API method changes a value for a Contact in a Relational table.
        /// </summary>
        SetColumnValue,
        /// <summary>
        /// The TrackingMetricExport API method launches a job to track tracking metrics for a mailing and writes the data to the specified table. User ID and password are required.
        /// </summary>
        TrackingMetricExport,
        /// <summary>
        /// The UpdateRecipient API method changes the data that is associated with a recipient.
        /// </summary>
        UpdateRecipient,
        /// <summary>
        /// The ValidateDCRuleset API method validates an existing ruleset in Data Cleansing.
        /// </summary>
        ValidateDCRuleset,
        /// <summary>
        /// The WebTrackingDataExport API method launches a job to export web tracking data for a mailing. User ID and password are required.
        /// </summary>
        WebTrackingDataExport
    }
}
