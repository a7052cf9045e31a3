// Message contracts of the Marketo SOAP API (mktows 2_13) operations that MktowsPort declares, in the shape svcutil
// generates: the AuthenticationHeader in the SOAP header, params{Operation} in the request body, success{Operation}
// in the response body. syncLeadRequest is in syncLeadRequest.cs.
namespace EPiServer.MarketingAutomationIntegration.Marketo {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteMObjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsDeleteMObjects paramsDeleteMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteMObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessDeleteMObjects successDeleteMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class describeMObjectRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsDescribeMObject paramsDescribeMObject;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class describeMObjectResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessDescribeMObject successDescribeMObject;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getMObjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetMObjects paramsGetMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getMObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetMObjects successGetMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncMObjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsSyncMObjects paramsSyncMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncMObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessSyncMObjects successSyncMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getCampaignsForSourceRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetCampaignsForSource paramsGetCampaignsForSource;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getCampaignsForSourceResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetCampaignsForSource successGetCampaignsForSource;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getImportToListStatusRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetImportToListStatus paramsGetImportToListStatus;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getImportToListStatusResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetImportToListStatus successGetImportToListStatus;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLeadRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetLead paramsGetLead;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLeadResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetLead successGetLead;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLeadActivityRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetLeadActivity paramsGetLeadActivity;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLeadActivityResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetLeadActivity successGetLeadActivity;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLeadChangesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetLeadChanges paramsGetLeadChanges;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getLeadChangesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetLeadChanges successGetLeadChanges;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getMultipleLeadsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetMultipleLeads paramsGetMultipleLeads;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getMultipleLeadsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetMultipleLeads successGetMultipleLeads;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class importToListRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsImportToList paramsImportToList;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class importToListResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessImportToList successImportToList;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class listMObjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsListMObjects paramsListMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class listMObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessListMObjects successListMObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class listOperationRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsListOperation paramsListOperation;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class listOperationResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessListOperation successListOperation;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class requestCampaignRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsRequestCampaign paramsRequestCampaign;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class requestCampaignResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessRequestCampaign successRequestCampaign;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class scheduleCampaignRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsScheduleCampaign paramsScheduleCampaign;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class scheduleCampaignResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessScheduleCampaign successScheduleCampaign;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncLeadResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessSyncLead successSyncLead;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncMultipleLeadsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsSyncMultipleLeads paramsSyncMultipleLeads;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncMultipleLeadsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessSyncMultipleLeads successSyncMultipleLeads;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncCustomObjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsSyncCustomObjects paramsSyncCustomObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncCustomObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessSyncCustomObjects successSyncCustomObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteCustomObjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsDeleteCustomObjects paramsDeleteCustomObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteCustomObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessDeleteCustomObjects successDeleteCustomObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getCustomObjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetCustomObjects paramsGetCustomObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getCustomObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetCustomObjects successGetCustomObjects;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class mergeLeadsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsMergeLeads paramsMergeLeads;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class mergeLeadsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessMergeLeads successMergeLeads;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getChannelsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetChannels paramsGetChannels;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getChannelsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetChannels successGetChannels;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getTagsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsGetTags paramsGetTags;
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getTagsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public SuccessGetTags successGetTags;
    }

}
