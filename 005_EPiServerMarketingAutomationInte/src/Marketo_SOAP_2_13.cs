using System;

namespace EPiServer.MarketingAutomationIntegration.Marketo;

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.marketo.com/mktows/")]
public enum ActivityType {
    
    VisitWebpage,
    
    FillOutForm,
    
    ClickLink,
    
    SendEmail,
    
    EmailDelivered,
    
    EmailBounced,
    
    UnsubscribeEmail,
    
    OpenEmail,
    
    ClickEmail,
    
    NewLead,
    
    ChangeDataValue,
    
    LeadAssigned,
    
    NewSFDCOpprtnty,
    
    Wait,
    
    RunSubflow,
    
    RemoveFromFlow,
    
    PushLeadToSales,
    
    CreateTask,
    
    ConvertLead,
    
    ChangeScore,
    
    ChangeOwner,
    
    AddToList,
    
    RemoveFromList,
    
    SFDCActivity,
    
    EmailBouncedSoft,
    
    PushLeadUpdatesToSales,
    
    DeleteLeadFromSales,
    
    SFDCActivityUpdated,
    
    SFDCMergeLeads,
    
    MergeLeads,
    
    ResolveConflicts,
    
    AssocWithOpprtntyInSales,
    
    DissocFromOpprtntyInSales,
    
    UpdateOpprtntyInSales,
    
    DeleteLead,
    
    SendAlert,
    
    SendSalesEmail,
    
    OpenSalesEmail,
    
    ClickSalesEmail,
    
    AddtoSFDCCampaign,
    
    RemoveFromSFDCCampaign,
    
    ChangeStatusInSFDCCampaign,
    
    ReceiveSalesEmail,
    
    InterestingMoment,
    
    RequestCampaign,
    
    SalesEmailBounced,
    
    ChangeLeadPartition,
    
    ChangeRevenueStage,
    
    ChangeRevenueStageManually,
    
    ComputeDataValue,
    
    ChangeStatusInProgression,
    
    ChangeFieldInProgram,
    
    EnrichWithDatacom,
    
    ChangeSegment,
    
    ResolveRuleset,
    
    SmartCampaignTest,
    
    SmartCampaignTestTrigger,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.marketo.com/mktows/")]
public enum ComparisonEnum {
    
    EQ,
    
    NE,
    
    LT,
    
    LE,
    
    GT,
    
    GE,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.marketo.com/mktows/")]
public enum ForeignSysType {
    
    CUSTOM,
    
    SFDC,
    
    NETSUITE,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum ImportToListModeEnum {
    UPSERTLEADS,

    LISTONLY,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum ImportToListStatusEnum {
    PROCESSING,

    COMPLETE,

    FAILED,

    CANCELED,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum LeadKeyRef {
    IDNUM,

    COOKIE,

    EMAIL,

    LEADOWNEREMAIL,

    SFDCACCOUNTID,

    SFDCCONTACTID,

    SFDCLEADID,

    SFDCLEADOWNERID,

    SFDCOPPTYID,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum LeadMergeStatusEnum {
    MERGED,

    FAILED,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum LeadSyncStatus {
    CREATED,

    UPDATED,

    FAILED,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum ListKeyType {
    MKTOLISTNAME,

    MKTOSALESUSERID,

    SFDCLEADOWNERID,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum ListOperationType {
    ADDTOLIST,

    ISMEMBEROFLIST,

    REMOVEFROMLIST,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum MObjStatusEnum {
    CREATED,

    UPDATED,

    DELETED,

    FAILED,

    UNCHANGED,

    SKIPPED,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum ReqCampSourceType {

    MKTOWS,

    SALES,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum SyncOperationEnum {
    UPSERT,

    INSERT,

    UPDATE,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.marketo.com/mktows/")]
public enum SyncStatusEnum {
    CREATED,

    UPDATED,

    DELETED,

    FAILED,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://www.marketo.com/mktows/", ConfigurationName="MktowsPort")]
public interface MktowsPort {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/deleteMObjects", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    deleteMObjectsResponse deleteMObjects(deleteMObjectsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/deleteMObjects", ReplyAction="*")]
    System.IAsyncResult BegindeleteMObjects(deleteMObjectsRequest request, System.AsyncCallback callback, object asyncState);
    
    deleteMObjectsResponse EnddeleteMObjects(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/describeMObject", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    describeMObjectResponse describeMObject(describeMObjectRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/describeMObject", ReplyAction="*")]
    System.IAsyncResult BegindescribeMObject(describeMObjectRequest request, System.AsyncCallback callback, object asyncState);
    
    describeMObjectResponse EnddescribeMObject(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getMObjects", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getMObjectsResponse getMObjects(getMObjectsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getMObjects", ReplyAction="*")]
    System.IAsyncResult BegingetMObjects(getMObjectsRequest request, System.AsyncCallback callback, object asyncState);
    
    getMObjectsResponse EndgetMObjects(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/syncMObjects", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    syncMObjectsResponse syncMObjects(syncMObjectsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/syncMObjects", ReplyAction="*")]
    System.IAsyncResult BeginsyncMObjects(syncMObjectsRequest request, System.AsyncCallback callback, object asyncState);
    
    syncMObjectsResponse EndsyncMObjects(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getCampaignsForSource", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getCampaignsForSourceResponse getCampaignsForSource(getCampaignsForSourceRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getCampaignsForSource", ReplyAction="*")]
    System.IAsyncResult BegingetCampaignsForSource(getCampaignsForSourceRequest request, System.AsyncCallback callback, object asyncState);
    
    getCampaignsForSourceResponse EndgetCampaignsForSource(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getImportToListStatus", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getImportToListStatusResponse getImportToListStatus(getImportToListStatusRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getImportToListStatus", ReplyAction="*")]
    System.IAsyncResult BegingetImportToListStatus(getImportToListStatusRequest request, System.AsyncCallback callback, object asyncState);
    
    getImportToListStatusResponse EndgetImportToListStatus(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getLead", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getLeadResponse getLead(getLeadRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getLead", ReplyAction="*")]
    System.IAsyncResult BegingetLead(getLeadRequest request, System.AsyncCallback callback, object asyncState);
    
    getLeadResponse EndgetLead(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getLeadActivity", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getLeadActivityResponse getLeadActivity(getLeadActivityRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getLeadActivity", ReplyAction="*")]
    System.IAsyncResult BegingetLeadActivity(getLeadActivityRequest request, System.AsyncCallback callback, object asyncState);
    
    getLeadActivityResponse EndgetLeadActivity(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getLeadChanges", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getLeadChangesResponse getLeadChanges(getLeadChangesRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getLeadChanges", ReplyAction="*")]
    System.IAsyncResult BegingetLeadChanges(getLeadChangesRequest request, System.AsyncCallback callback, object asyncState);
    
    getLeadChangesResponse EndgetLeadChanges(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getMultipleLeads", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getMultipleLeadsResponse getMultipleLeads(getMultipleLeadsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getMultipleLeads", ReplyAction="*")]
    System.IAsyncResult BegingetMultipleLeads(getMultipleLeadsRequest request, System.AsyncCallback callback, object asyncState);
    
    getMultipleLeadsResponse EndgetMultipleLeads(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/importToList", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    importToListResponse importToList(importToListRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/importToList", ReplyAction="*")]
    System.IAsyncResult BeginimportToList(importToListRequest request, System.AsyncCallback callback, object asyncState);
    
    importToListResponse EndimportToList(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/listMObjects", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    listMObjectsResponse listMObjects(listMObjectsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/listMObjects", ReplyAction="*")]
    System.IAsyncResult BeginlistMObjects(listMObjectsRequest request, System.AsyncCallback callback, object asyncState);
    
    listMObjectsResponse EndlistMObjects(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/listOperation", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    listOperationResponse listOperation(listOperationRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/listOperation", ReplyAction="*")]
    System.IAsyncResult BeginlistOperation(listOperationRequest request, System.AsyncCallback callback, object asyncState);
    
    listOperationResponse EndlistOperation(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/requestCampaign", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    requestCampaignResponse requestCampaign(requestCampaignRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/requestCampaign", ReplyAction="*")]
    System.IAsyncResult BeginrequestCampaign(requestCampaignRequest request, System.AsyncCallback callback, object asyncState);
    
    requestCampaignResponse EndrequestCampaign(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/scheduleCampaign", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    scheduleCampaignResponse scheduleCampaign(scheduleCampaignRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/scheduleCampaign", ReplyAction="*")]
    System.IAsyncResult BeginscheduleCampaign(scheduleCampaignRequest request, System.AsyncCallback callback, object asyncState);
    
    scheduleCampaignResponse EndscheduleCampaign(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/syncLead", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    syncLeadResponse syncLead(syncLeadRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/syncLead", ReplyAction="*")]
    System.IAsyncResult BeginsyncLead(syncLeadRequest request, System.AsyncCallback callback, object asyncState);
    
    syncLeadResponse EndsyncLead(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/syncMultipleLeads", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    syncMultipleLeadsResponse syncMultipleLeads(syncMultipleLeadsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/syncMultipleLeads", ReplyAction="*")]
    System.IAsyncResult BeginsyncMultipleLeads(syncMultipleLeadsRequest request, System.AsyncCallback callback, object asyncState);
    
    syncMultipleLeadsResponse EndsyncMultipleLeads(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/syncCustomObjects", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    syncCustomObjectsResponse syncCustomObjects(syncCustomObjectsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/syncCustomObjects", ReplyAction="*")]
    System.IAsyncResult BeginsyncCustomObjects(syncCustomObjectsRequest request, System.AsyncCallback callback, object asyncState);
    
    syncCustomObjectsResponse EndsyncCustomObjects(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/deleteCustomObjects", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    deleteCustomObjectsResponse deleteCustomObjects(deleteCustomObjectsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/deleteCustomObjects", ReplyAction="*")]
    System.IAsyncResult BegindeleteCustomObjects(deleteCustomObjectsRequest request, System.AsyncCallback callback, object asyncState);
    
    deleteCustomObjectsResponse EnddeleteCustomObjects(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getCustomObjects", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getCustomObjectsResponse getCustomObjects(getCustomObjectsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getCustomObjects", ReplyAction="*")]
    System.IAsyncResult BegingetCustomObjects(getCustomObjectsRequest request, System.AsyncCallback callback, object asyncState);
    
    getCustomObjectsResponse EndgetCustomObjects(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/mergeLeads", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    mergeLeadsResponse mergeLeads(mergeLeadsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/mergeLeads", ReplyAction="*")]
    System.IAsyncResult BeginmergeLeads(mergeLeadsRequest request, System.AsyncCallback callback, object asyncState);
    
    mergeLeadsResponse EndmergeLeads(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getChannels", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getChannelsResponse getChannels(getChannelsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getChannels", ReplyAction="*")]
    System.IAsyncResult BegingetChannels(getChannelsRequest request, System.AsyncCallback callback, object asyncState);
    
    getChannelsResponse EndgetChannels(System.IAsyncResult result);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.marketo.com/mktows/getTags", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    getTagsResponse getTags(getTagsRequest request);
    
    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.marketo.com/mktows/getTags", ReplyAction="*")]
    System.IAsyncResult BegingetTags(getTagsRequest request, System.AsyncCallback callback, object asyncState);
    
    getTagsResponse EndgetTags(System.IAsyncResult result);
}
