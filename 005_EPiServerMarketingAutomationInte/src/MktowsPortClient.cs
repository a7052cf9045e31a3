namespace EPiServer.MarketingAutomationIntegration.Marketo
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml.Serialization;

    /// <summary>
    ///     Proxy client to Marketo SOAP API.
    /// </summary>
    /// <seealso cref="System.ServiceModel.ClientBase{EPiServer.MarketingAutomationIntegration.Marketo.MktowsPort}"/>
    /// <seealso cref="EPiServer.MarketingAutomationIntegration.Marketo.MktowsPort"/>
    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class MktowsPortClient : ClientBase<MktowsPort>, MktowsPort
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="MktowsPortClient"/> class.
        /// </summary>
        public MktowsPortClient() {}

        /// <summary>
        ///     Initializes a new instance of the <see cref="MktowsPortClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint configuration.</param>
        public MktowsPortClient(string endpointConfigurationName) : base(endpointConfigurationName) {}

        /// <summary>
        ///     Initializes a new instance of the <see cref="MktowsPortClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint configuration.</param>
        /// <param name="remoteAddress">The remote address.</param>
        public MktowsPortClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress) {}

        /// <summary>
        ///     Initializes a new instance of the <see cref="MktowsPortClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint configuration.</param>
        /// <param name="remoteAddress">The remote address.</param>
        public MktowsPortClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress) {}

        /// <summary>
        ///     Initializes a new instance of the <see cref="MktowsPortClient"/> class.
        /// </summary>
        /// <param name="binding">The binding.</param>
        /// <param name="remoteAddress">The remote address.</param>
        public MktowsPortClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) {}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        deleteMObjectsResponse MktowsPort.deleteMObjects(deleteMObjectsRequest request)
        {
            return Channel.deleteMObjects(request);
        }

        /// <summary>
        /// The API will perform a delete action for the specified 
        /// entity type using the specified key and keyType provided.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsDeleteMObjects">deleteMObjects input parameters.</param>
        /// <returns>Returns a success/fail indicator with error details of errored lead.</returns>
        public SuccessDeleteMObjects deleteMObjects(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsDeleteMObjects paramsDeleteMObjects)
        {
            deleteMObjectsRequest inValue = new deleteMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsDeleteMObjects = paramsDeleteMObjects;
            return ((MktowsPort) (this)).deleteMObjects(inValue).successDeleteMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegindeleteMObjects(deleteMObjectsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegindeleteMObjects(request, callback, asyncState);
        }

        /// <summary>
        /// The API will perform a delete action for the specified 
        /// entity type using the specified key and keyType provided.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsDeleteMObjects">deleteMObjects input parameters.</param>
        /// <returns>Returns a success/fail indicator with error details of errored lead.</returns>
        public System.IAsyncResult BegindeleteMObjects(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsDeleteMObjects paramsDeleteMObjects, System.AsyncCallback callback, object asyncState)
        {
            deleteMObjectsRequest inValue = new deleteMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsDeleteMObjects = paramsDeleteMObjects;
            return ((MktowsPort) (this)).BegindeleteMObjects(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        deleteMObjectsResponse MktowsPort.EnddeleteMObjects(System.IAsyncResult result)
        {
            return Channel.EnddeleteMObjects(result);
        }

        /// <summary>
        /// The API will perform a delete action for the specified 
        /// entity type using the specified key and keyType provided.
        /// </summary>
        /// <returns>Returns a success/fail indicator with error details of errored lead.</returns>
        public SuccessDeleteMObjects EnddeleteMObjects(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EnddeleteMObjects(result).successDeleteMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        describeMObjectResponse MktowsPort.describeMObject(describeMObjectRequest request)
        {
            return Channel.describeMObject(request);
        }

        /// <summary>
        /// The API will return a list of custom objects with each object 
        /// containing the name and description of the object.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsDescribeMObject">describeMObject input parameters.</param>
        /// <returns>Returns a list of custom objects with each object containing the name and description of the object.</returns>
        public SuccessDescribeMObject describeMObject(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsDescribeMObject paramsDescribeMObject)
        {
            describeMObjectRequest inValue = new describeMObjectRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsDescribeMObject = paramsDescribeMObject;
            return ((MktowsPort) (this)).describeMObject(inValue).successDescribeMObject;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegindescribeMObject(describeMObjectRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegindescribeMObject(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return a list of custom objects with each object 
        /// containing the name and description of the object.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsDescribeMObject">describeMObject input parameters.</param>
        /// <returns>Returns a list of custom objects with each object containing the name and description of the object.</returns>
        public System.IAsyncResult BegindescribeMObject(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsDescribeMObject paramsDescribeMObject, System.AsyncCallback callback, object asyncState)
        {
            describeMObjectRequest inValue = new describeMObjectRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsDescribeMObject = paramsDescribeMObject;
            return ((MktowsPort) (this)).BegindescribeMObject(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        describeMObjectResponse MktowsPort.EnddescribeMObject(System.IAsyncResult result)
        {
            return Channel.EnddescribeMObject(result);
        }

        /// <summary>
        /// The API will return a list of custom objects with each object 
        /// containing the name and description of the object.
        /// </summary>
        /// <returns>Returns a list of custom objects with each object containing the name and description of the object.</returns>
        public SuccessDescribeMObject EnddescribeMObject(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EnddescribeMObject(result).successDescribeMObject;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getMObjectsResponse MktowsPort.getMObjects(getMObjectsRequest request)
        {
            return Channel.getMObjects(request);
        }

        /// <summary>
        /// The API will return a list of custom objects based 
        /// upon the search criteria provided in the tag filter.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetMObjects">getMObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects based upon the search criteria provided in the tag filter.
        /// </returns>
        public SuccessGetMObjects getMObjects(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetMObjects paramsGetMObjects)
        {
            getMObjectsRequest inValue = new getMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetMObjects = paramsGetMObjects;
            return ((MktowsPort) (this)).getMObjects(inValue).successGetMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetMObjects(getMObjectsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetMObjects(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return a list of custom objects based 
        /// upon the search criteria provided in the tag filter.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetMObjects">getMObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects based upon the search criteria provided in the tag filter.
        /// </returns>
        public System.IAsyncResult BegingetMObjects(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetMObjects paramsGetMObjects, System.AsyncCallback callback, object asyncState)
        {
            getMObjectsRequest inValue = new getMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetMObjects = paramsGetMObjects;
            return ((MktowsPort) (this)).BegingetMObjects(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getMObjectsResponse MktowsPort.EndgetMObjects(System.IAsyncResult result)
        {
            return Channel.EndgetMObjects(result);
        }

        /// <summary>
        /// The API will return a list of custom objects based 
        /// upon the search criteria provided in the tag filter.
        /// </summary>
        /// <returns>
        /// Returns a list of custom objects based upon the search criteria provided in the tag filter.
        /// </returns>
        public SuccessGetMObjects EndgetMObjects(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetMObjects(result).successGetMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncMObjectsResponse MktowsPort.syncMObjects(syncMObjectsRequest request)
        {
            return Channel.syncMObjects(request);
        }

        /// <summary>
        /// The API will either create or update custom objects based 
        /// upon the values provided in the paramsSyncMObjects.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsSyncMObjects">syncMObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects which have either been created or updated.
        /// Mobject list will contain the mobject specified with any error messages that should be noted.
        /// </returns>
        public SuccessSyncMObjects syncMObjects(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsSyncMObjects paramsSyncMObjects)
        {
            syncMObjectsRequest inValue = new syncMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsSyncMObjects = paramsSyncMObjects;
            return ((MktowsPort) (this)).syncMObjects(inValue).successSyncMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginsyncMObjects(syncMObjectsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginsyncMObjects(request, callback, asyncState);
        }

        /// <summary>
        /// The API will either create or update custom objects based 
        /// upon the values provided in the paramsSyncMObjects.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsSyncMObjects">syncMObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects which have either been created or updated.
        /// Mobject list will contain the mobject specified with any error messages that should be noted.
        /// </returns>
        public System.IAsyncResult BeginsyncMObjects(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsSyncMObjects paramsSyncMObjects, System.AsyncCallback callback, object asyncState)
        {
            syncMObjectsRequest inValue = new syncMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsSyncMObjects = paramsSyncMObjects;
            return ((MktowsPort) (this)).BeginsyncMObjects(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncMObjectsResponse MktowsPort.EndsyncMObjects(System.IAsyncResult result)
        {
            return Channel.EndsyncMObjects(result);
        }

        /// <summary>
        /// The API will either create or update custom objects based 
        /// upon the values provided in the paramsSyncMObjects.
        /// </summary>
        /// <returns>
        /// Returns a list of custom objects which have either been created or updated.
        /// Mobject list will contain the mobject specified with any error messages that should be noted.
        /// </returns>
        public SuccessSyncMObjects EndsyncMObjects(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndsyncMObjects(result).successSyncMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getCampaignsForSourceResponse MktowsPort.getCampaignsForSource(
            getCampaignsForSourceRequest request)
        {
            return Channel.getCampaignsForSource(request);
        }

        /// <summary>
        /// For a lead, the list of campaigns in which the lead
        /// has been a member can be filtered based on the
        /// external campaign ID or based when the campaign
        /// was created or updated by Marketo.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetCampaignsForSource">getCampaignsForSource input parameters.</param>
        /// <returns>
        /// Returns a list of campaigns that match the fields specified.
        /// </returns>
        public SuccessGetCampaignsForSource getCampaignsForSource(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetCampaignsForSource paramsGetCampaignsForSource)
        {
            getCampaignsForSourceRequest inValue = new getCampaignsForSourceRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetCampaignsForSource = paramsGetCampaignsForSource;
            return ((MktowsPort) (this)).getCampaignsForSource(inValue).successGetCampaignsForSource;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetCampaignsForSource(
            getCampaignsForSourceRequest request, System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetCampaignsForSource(request, callback, asyncState);
        }

        /// <summary>
        /// For a lead, the list of campaigns in which the lead
        /// has been a member can be filtered based on the
        /// external campaign ID or based when the campaign
        /// was created or updated by Marketo.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetCampaignsForSource">getCampaignsForSource input parameters.</param>
        /// <returns>
        /// Returns a list of campaigns that match the fields specified.
        /// </returns>
        public System.IAsyncResult BegingetCampaignsForSource(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetCampaignsForSource paramsGetCampaignsForSource, System.AsyncCallback callback, object asyncState)
        {
            getCampaignsForSourceRequest inValue = new getCampaignsForSourceRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetCampaignsForSource = paramsGetCampaignsForSource;
            return ((MktowsPort) (this)).BegingetCampaignsForSource(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getCampaignsForSourceResponse MktowsPort.EndgetCampaignsForSource(System.IAsyncResult result)
        {
            return Channel.EndgetCampaignsForSource(result);
        }

        /// <summary>
        /// For a lead, the list of campaigns in which the lead
        /// has been a member can be filtered based on the
        /// external campaign ID or based when the campaign
        /// was created or updated by Marketo.
        /// </summary>
        /// <returns>
        /// Returns a list of campaigns that match the fields specified.
        /// </returns>
        public SuccessGetCampaignsForSource EndgetCampaignsForSource(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetCampaignsForSource(result).successGetCampaignsForSource;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getImportToListStatusResponse MktowsPort.getImportToListStatus(
            getImportToListStatusRequest request)
        {
            return Channel.getImportToListStatus(request);
        }

        /// <summary>
        /// The API will return the status of a request for a given batch ID and 
        /// list ID. Note that batches are only valid for the current day.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetImportToListStatus">getImportToListStatus input parameters.</param>
        /// <returns>The status and details of a lead import request.</returns>
        public SuccessGetImportToListStatus getImportToListStatus(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetImportToListStatus paramsGetImportToListStatus)
        {
            getImportToListStatusRequest inValue = new getImportToListStatusRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetImportToListStatus = paramsGetImportToListStatus;
            return ((MktowsPort) (this)).getImportToListStatus(inValue).successGetImportToListStatus;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetImportToListStatus(getImportToListStatusRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetImportToListStatus(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return the status of a request for a given batch ID and 
        /// list ID. Note that batches are only valid for the current day.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetImportToListStatus">getImportToListStatus input parameters.</param>
        /// <returns>The status and details of a lead import request.</returns>
        public System.IAsyncResult BegingetImportToListStatus(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetImportToListStatus paramsGetImportToListStatus, System.AsyncCallback callback, object asyncState)
        {
            getImportToListStatusRequest inValue = new getImportToListStatusRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetImportToListStatus = paramsGetImportToListStatus;
            return ((MktowsPort) (this)).BegingetImportToListStatus(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getImportToListStatusResponse MktowsPort.EndgetImportToListStatus(System.IAsyncResult result)
        {
            return Channel.EndgetImportToListStatus(result);
        }

        /// <summary>
        /// The API will return the status of a request for a given batch ID and 
        /// list ID. Note that batches are only valid for the current day.
        /// </summary>
        /// <returns>The status and details of a lead import request.</returns>
        public SuccessGetImportToListStatus EndgetImportToListStatus(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetImportToListStatus(result).successGetImportToListStatus;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getLeadResponse MktowsPort.getLead(getLeadRequest request)
        {
            return Channel.getLead(request);
        }

        /// <summary>
        /// The API will return the full details and attributes of a lead
        /// based on the lead ID or email address specified in the paramsGetLead.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetLead">getLead input parameters.</param>
        /// <returns>
        /// Returns the attributes and values for the requested lead including: 
        /// IDNUM, EMAIL, FOREIGNSYSTEMID, and FOREIGNSYSTEMTYPE.
        /// </returns>
        public SuccessGetLead getLead(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetLead paramsGetLead)
        {
            getLeadRequest inValue = new getLeadRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetLead = paramsGetLead;
            return ((MktowsPort) (this)).getLead(inValue).successGetLead;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetLead(getLeadRequest request, System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetLead(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return the full details and attributes of a lead
        /// based on the lead ID or email address specified in the paramsGetLead.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetLead">getLead input parameters.</param>
        /// <returns>
        /// Returns the attributes and values for the requested lead including: 
        /// IDNUM, EMAIL, FOREIGNSYSTEMID, and FOREIGNSYSTEMTYPE.
        /// </returns>
        public System.IAsyncResult BegingetLead(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetLead paramsGetLead, System.AsyncCallback callback, object asyncState)
        {
            getLeadRequest inValue = new getLeadRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetLead = paramsGetLead;
            return ((MktowsPort) (this)).BegingetLead(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getLeadResponse MktowsPort.EndgetLead(System.IAsyncResult result)
        {
            return Channel.EndgetLead(result);
        }

        /// <summary>
        /// The API will return the full details and attributes of a lead
        /// based on the lead ID or email address specified in the paramsGetLead.
        /// </summary>
        /// <returns>
        /// Returns the attributes and values for the requested lead including: 
        /// IDNUM, EMAIL, FOREIGNSYSTEMID, and FOREIGNSYSTEMTYPE.
        /// </returns>
        public SuccessGetLead EndgetLead(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetLead(result).successGetLead;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getLeadActivityResponse MktowsPort.getLeadActivity(getLeadActivityRequest request)
        {
            return Channel.getLeadActivity(request);
        }

        /// <summary>
        /// The API will return the full details of the activities for a Lead record
        /// based on the lead ID or email address specified in the paramsGetLeadActivity input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetLeadActivity">getLeadActivity input parameters.</param>
        /// <returns>
        /// Returns the activity for the specified lead
        /// given a date range and the activities to be found as per the filter given.
        /// </returns>
        public SuccessGetLeadActivity getLeadActivity(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetLeadActivity paramsGetLeadActivity)
        {
            getLeadActivityRequest inValue = new getLeadActivityRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetLeadActivity = paramsGetLeadActivity;
            return ((MktowsPort) (this)).getLeadActivity(inValue).successGetLeadActivity;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetLeadActivity(getLeadActivityRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetLeadActivity(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return the full details of the activities for a Lead record
        /// based on the lead ID or email address specified in the paramsGetLeadActivity input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetLeadActivity">getLeadActivity input parameters.</param>
        /// <returns>
        /// Returns the activity for the specified lead
        /// given a date range and the activities to be found as per the filter given.
        /// </returns>
        public System.IAsyncResult BegingetLeadActivity(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetLeadActivity paramsGetLeadActivity, System.AsyncCallback callback, object asyncState)
        {
            getLeadActivityRequest inValue = new getLeadActivityRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetLeadActivity = paramsGetLeadActivity;
            return ((MktowsPort) (this)).BegingetLeadActivity(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getLeadActivityResponse MktowsPort.EndgetLeadActivity(System.IAsyncResult result)
        {
            return Channel.EndgetLeadActivity(result);
        }

        /// <summary>
        /// The API will return the full details of the activities for a Lead record
        /// based on the lead ID or email address specified in the paramsGetLeadActivity input.
        /// </summary>
        /// <returns>
        /// Returns the activity for the specified lead
        /// given a date range and the activities to be found as per the filter given.
        /// </returns>
        public SuccessGetLeadActivity EndgetLeadActivity(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetLeadActivity(result).successGetLeadActivity;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getLeadChangesResponse MktowsPort.getLeadChanges(getLeadChangesRequest request)
        {
            return Channel.getLeadChanges(request);
        }

        /// <summary>
        /// The API will return the details of the activities for Lead Records created or updated 
        /// within the time range given and based upon the Activity filters given they are sorted 
        /// in the near chronological order.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetLeadChanges">getLeadChanges input parameters.</param>
        /// <returns>
        /// Returns the details of the lead changes for the creation or updation 
        /// of leads along with the attributes of changed data.
        /// </returns>
        public SuccessGetLeadChanges getLeadChanges(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetLeadChanges paramsGetLeadChanges)
        {
            getLeadChangesRequest inValue = new getLeadChangesRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetLeadChanges = paramsGetLeadChanges;
            return ((MktowsPort) (this)).getLeadChanges(inValue).successGetLeadChanges;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetLeadChanges(getLeadChangesRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetLeadChanges(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return the details of the activities for Lead Records created or updated 
        /// within the time range given and based upon the Activity filters given they are sorted 
        /// in the near chronological order.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetLeadChanges">getLeadChanges input parameters.</param>
        /// <returns>
        /// Returns the details of the lead changes for the creation or updation 
        /// of leads along with the attributes of changed data.
        /// </returns>
        public System.IAsyncResult BegingetLeadChanges(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetLeadChanges paramsGetLeadChanges, System.AsyncCallback callback, object asyncState)
        {
            getLeadChangesRequest inValue = new getLeadChangesRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetLeadChanges = paramsGetLeadChanges;
            return ((MktowsPort) (this)).BegingetLeadChanges(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getLeadChangesResponse MktowsPort.EndgetLeadChanges(System.IAsyncResult result)
        {
            return Channel.EndgetLeadChanges(result);
        }

        /// <summary>
        /// The API will return the details of the activities for Lead Records created or updated 
        /// within the time range given and based upon the Activity filters given they are sorted 
        /// in the near chronological order.
        /// </summary>
        /// <returns>
        /// Returns the details of the lead changes for the creation or updation 
        /// of leads along with the attributes of changed data.
        /// </returns>
        public SuccessGetLeadChanges EndgetLeadChanges(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetLeadChanges(result).successGetLeadChanges;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getMultipleLeadsResponse MktowsPort.getMultipleLeads(getMultipleLeadsRequest request)
        {
            return Channel.getMultipleLeads(request);
        }

        /// <summary>
        /// The API will accept a number of lead keys as the input to return a group of lead records.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetMultipleLeads">getMultipleLeads input parameters.</param>
        /// <returns>
        /// Returns the attributes and values for the requested lead.
        /// </returns>
        public SuccessGetMultipleLeads getMultipleLeads(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetMultipleLeads paramsGetMultipleLeads)
        {
            getMultipleLeadsRequest inValue = new getMultipleLeadsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetMultipleLeads = paramsGetMultipleLeads;
            return ((MktowsPort) (this)).getMultipleLeads(inValue).successGetMultipleLeads;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetMultipleLeads(getMultipleLeadsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetMultipleLeads(request, callback, asyncState);
        }

        /// <summary>
        /// The API will accept a number of lead keys as the input to return a group of lead records.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetMultipleLeads">getMultipleLeads input parameters.</param>
        /// <returns>
        /// Returns the attributes and values for the requested lead.
        /// </returns>
        public System.IAsyncResult BegingetMultipleLeads(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetMultipleLeads paramsGetMultipleLeads, System.AsyncCallback callback, object asyncState)
        {
            getMultipleLeadsRequest inValue = new getMultipleLeadsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetMultipleLeads = paramsGetMultipleLeads;
            return ((MktowsPort) (this)).BegingetMultipleLeads(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getMultipleLeadsResponse MktowsPort.EndgetMultipleLeads(System.IAsyncResult result)
        {
            return Channel.EndgetMultipleLeads(result);
        }

        /// <summary>
        /// The API will accept a number of lead keys as the input to return a group of lead records.
        /// </summary>
        /// <returns>
        /// Returns the attributes and values for the requested lead.
        /// </returns>
        public SuccessGetMultipleLeads EndgetMultipleLeads(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetMultipleLeads(result).successGetMultipleLeads;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        importToListResponse MktowsPort.importToList(importToListRequest request)
        {
            return Channel.importToList(request);
        }

        /// <summary>
        /// The API will import a list from the Web API to a Static List.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsImportToList">importToList input parameters.</param>
        /// <returns>Returns a success indicator including the batchId.</returns>
        public SuccessImportToList importToList(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsImportToList paramsImportToList)
        {
            importToListRequest inValue = new importToListRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsImportToList = paramsImportToList;
            return ((MktowsPort) (this)).importToList(inValue).successImportToList;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginimportToList(importToListRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginimportToList(request, callback, asyncState);
        }

        /// <summary>
        /// The API will import a list from the Web API to a Static List.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsImportToList">importToList input parameters.</param>
        /// <returns>Returns a success indicator including the batchId.</returns>
        public System.IAsyncResult BeginimportToList(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsImportToList paramsImportToList, System.AsyncCallback callback, object asyncState)
        {
            importToListRequest inValue = new importToListRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsImportToList = paramsImportToList;
            return ((MktowsPort) (this)).BeginimportToList(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        importToListResponse MktowsPort.EndimportToList(System.IAsyncResult result)
        {
            return Channel.EndimportToList(result);
        }

        /// <summary>
        /// The API will import a list from the Web API to a Static List.
        /// </summary>
        /// <returns>Returns a success indicator including the batchId.</returns>
        public SuccessImportToList EndimportToList(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndimportToList(result).successImportToList;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        listMObjectsResponse MktowsPort.listMObjects(listMObjectsRequest request)
        {
            return Channel.listMObjects(request);
        }

        /// <summary>
        /// The API will return a list of the names of custom objects 
        /// that your web service has the lead management permission to access.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsListMObjects">listMObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom object names that the specified web service can access.
        /// </returns>
        public SuccessListMObjects listMObjects(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsListMObjects paramsListMObjects)
        {
            listMObjectsRequest inValue = new listMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsListMObjects = paramsListMObjects;
            return ((MktowsPort) (this)).listMObjects(inValue).successListMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginlistMObjects(listMObjectsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginlistMObjects(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return a list of the names of custom objects 
        /// that your web service has the lead management permission to access.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsListMObjects">listMObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom object names that the specified web service can access.
        /// </returns>
        public System.IAsyncResult BeginlistMObjects(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsListMObjects paramsListMObjects, System.AsyncCallback callback, object asyncState)
        {
            listMObjectsRequest inValue = new listMObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsListMObjects = paramsListMObjects;
            return ((MktowsPort) (this)).BeginlistMObjects(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        listMObjectsResponse MktowsPort.EndlistMObjects(System.IAsyncResult result)
        {
            return Channel.EndlistMObjects(result);
        }

        /// <summary>
        /// The API will return a list of the names of custom objects 
        /// that your web service has the lead management permission to access.
        /// </summary>
        /// <returns>
        /// Returns a list of custom object names that the specified web service can access.
        /// </returns>
        public SuccessListMObjects EndlistMObjects(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndlistMObjects(result).successListMObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        listOperationResponse MktowsPort.listOperation(listOperationRequest request)
        {
            return Channel.listOperation(request);
        }

        /// <summary>
        /// The API will return a summary of all available operations based on the Marketo
        /// security roles associated with the Web API service provided in AuthenticationHeader.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsListOperation">listOperation input parameters.</param>
        /// <returns>
        /// The API will return a summary of all available
        /// operations based on the Marketo security roles 
        /// associated with the Web API service provided in AuthenticationHeader.
        /// </returns>
        public SuccessListOperation listOperation(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsListOperation paramsListOperation)
        {
            listOperationRequest inValue = new listOperationRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsListOperation = paramsListOperation;
            return ((MktowsPort) (this)).listOperation(inValue).successListOperation;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginlistOperation(listOperationRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginlistOperation(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return a summary of all available operations 
        /// based on the Marketo security roles associated with the Web API service provided in AuthenticationHeader.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsListOperation">listOperation input parameters.</param>
        /// <returns>
        /// The API will return a summary of all available operations based on the Marketo security roles 
        /// associated with the Web API service provided in AuthenticationHeader.
        /// </returns>
        public System.IAsyncResult BeginlistOperation(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsListOperation paramsListOperation, System.AsyncCallback callback, object asyncState)
        {
            listOperationRequest inValue = new listOperationRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsListOperation = paramsListOperation;
            return ((MktowsPort) (this)).BeginlistOperation(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        listOperationResponse MktowsPort.EndlistOperation(System.IAsyncResult result)
        {
            return Channel.EndlistOperation(result);
        }

        /// <summary>
        /// The API will return a summary of all available operations 
        /// based on the Marketo security roles associated with the Web API service provided in AuthenticationHeader.
        /// </summary>
        /// <returns>
        /// The API will return a summary of all available operations based on the Marketo security roles 
        /// associated with the Web API service provided in AuthenticationHeader.
        /// </returns>
        public SuccessListOperation EndlistOperation(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndlistOperation(result).successListOperation;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        requestCampaignResponse MktowsPort.requestCampaign(requestCampaignRequest request)
        {
            return Channel.requestCampaign(request);
        }

        /// <summary>
        /// For a lead, the Campaign will be executed with the Lead as the target. 
        /// This is based on Campaign Ids provided in an array in the paramsRequestCampaign.
        /// Note that the Campaigns need to be in an eligible state. 
        /// In the response the success will be true if all of the leadIds were 
        /// successfully marked to be processed for the campaign.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsRequestCampaign">requestCampaign input parameters.</param>
        /// <returns>
        /// For a lead, the Campaign will be executed with the Lead as the target. 
        /// This is based on Campaign Ids provided in an array in the paramsRequestCampaign.
        /// Note that the Campaigns need to be in an eligible state. 
        /// In the response the success will be true if all of the leadIds were 
        /// successfully marked to be processed for the campaign.
        /// </returns>
        public SuccessRequestCampaign requestCampaign(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsRequestCampaign paramsRequestCampaign)
        {
            requestCampaignRequest inValue = new requestCampaignRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsRequestCampaign = paramsRequestCampaign;
            return ((MktowsPort) (this)).requestCampaign(inValue).successRequestCampaign;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginrequestCampaign(requestCampaignRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginrequestCampaign(request, callback, asyncState);
        }

        /// <summary>
        /// For a lead, the Campaign will be executed with the Lead as the target. 
        /// This is based on Campaign Ids provided in an array in the paramsRequestCampaign.
        /// Note that the Campaigns need to be in an eligible state. 
        /// In the response the success will be true if all of the leadIds were 
        /// successfully marked to be processed for the campaign.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsRequestCampaign">requestCampaign input parameters.</param>
        /// <returns>
        /// For a lead, the Campaign will be executed with the Lead as the target.
        /// This is based on Campaign Ids provided in an array in the paramsRequestCampaign.
        /// Note that the Campaigns need to be in an eligible state. 
        /// In the response the success will be true if all of the leadIds were 
        /// successfully marked to be processed for the campaign.
        /// </returns>
        public System.IAsyncResult BeginrequestCampaign(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsRequestCampaign paramsRequestCampaign, System.AsyncCallback callback, object asyncState)
        {
            requestCampaignRequest inValue = new requestCampaignRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsRequestCampaign = paramsRequestCampaign;
            return ((MktowsPort) (this)).BeginrequestCampaign(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        requestCampaignResponse MktowsPort.EndrequestCampaign(System.IAsyncResult result)
        {
            return Channel.EndrequestCampaign(result);
        }

        /// <summary>
        /// For a lead, the Campaign will be executed with the Lead as the target. 
        /// This is based on Campaign Ids provided in an array in the paramsRequestCampaign.
        /// Note that the Campaigns need to be in an eligible state. 
        /// In the response the success will be true if all of the leadIds were 
        /// successfully marked to be processed for the campaign.
        /// </summary>
        /// <returns>
        /// For a lead, the Campaign will be executed with the Lead as the target.
        /// This is based on Campaign Ids provided in an array in the paramsRequestCampaign.
        /// Note that the Campaigns need to be in an eligible state. 
        /// In the response the success will be true if all of the leadIds were 
        /// successfully marked to be processed for the campaign.
        /// </returns>
        public SuccessRequestCampaign EndrequestCampaign(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndrequestCampaign(result).successRequestCampaign;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        scheduleCampaignResponse MktowsPort.scheduleCampaign(scheduleCampaignRequest request)
        {
            return Channel.scheduleCampaign(request);
        }

        /// <summary>
        /// For a lead, the Campaign will be scheduled with the Lead as the target. 
        /// This is based on Campaign Id provided in the paramsScheduleCampaign. 
        /// Note that the Campaign needs to be in an eligible state. 
        /// In the response the success will be true if the leadID 
        /// was successfully marked to be processed for the campaign.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsScheduleCampaign">scheduleCampaign input parameters.</param>
        /// <returns>
        /// For a lead, the Campaign will be scheduled with the Lead as the target.
        /// This is based on Campaign Id provided in the paramsScheduleCampaign.
        /// Note that the Campaign needs to be in an eligible state. 
        /// In the response the success will be true if the 
        /// leadID was successfully marked to be processed for the campaign.
        /// </returns>
        public SuccessScheduleCampaign scheduleCampaign(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsScheduleCampaign paramsScheduleCampaign)
        {
            scheduleCampaignRequest inValue = new scheduleCampaignRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsScheduleCampaign = paramsScheduleCampaign;
            return ((MktowsPort) (this)).scheduleCampaign(inValue).successScheduleCampaign;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginscheduleCampaign(scheduleCampaignRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginscheduleCampaign(request, callback, asyncState);
        }

        /// <summary>
        /// For a lead, the Campaign will be scheduled with the Lead as the target. 
        /// This is based on Campaign Id provided in the paramsScheduleCampaign. 
        /// Note that the Campaign needs to be in an eligible state. 
        /// In the response the success will be true if the leadID 
        /// was successfully marked to be processed for the campaign.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsScheduleCampaign">scheduleCampaign input parameters.</param>
        /// <returns>
        /// For a lead, the Campaign will be scheduled with the Lead as the target.
        /// This is based on Campaign Id provided in the paramsScheduleCampaign.
        /// Note that the Campaign needs to be in an eligible state. 
        /// In the response the success will be true if the 
        /// leadID was successfully marked to be processed for the campaign.
        /// </returns>
        public System.IAsyncResult BeginscheduleCampaign(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsScheduleCampaign paramsScheduleCampaign, System.AsyncCallback callback, object asyncState)
        {
            scheduleCampaignRequest inValue = new scheduleCampaignRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsScheduleCampaign = paramsScheduleCampaign;
            return ((MktowsPort) (this)).BeginscheduleCampaign(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        scheduleCampaignResponse MktowsPort.EndscheduleCampaign(System.IAsyncResult result)
        {
            return Channel.EndscheduleCampaign(result);
        }

        /// <summary>
        /// For a lead, the Campaign will be scheduled with the Lead as the target. 
        /// This is based on Campaign Id provided in the paramsScheduleCampaign. 
        /// Note that the Campaign needs to be in an eligible state. 
        /// In the response the success will be true if the leadID 
        /// was successfully marked to be processed for the campaign.
        /// </summary>
        /// <returns>
        /// For a lead, the Campaign will be scheduled with the Lead as the target.
        /// This is based on Campaign Id provided in the paramsScheduleCampaign.
        /// Note that the Campaign needs to be in an eligible state. 
        /// In the response the success will be true if the 
        /// leadID was successfully marked to be processed for the campaign.
        /// </returns>
        public SuccessScheduleCampaign EndscheduleCampaign(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndscheduleCampaign(result).successScheduleCampaign;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncLeadResponse MktowsPort.syncLead(syncLeadRequest request)
        {
            return Channel.syncLead(request);
        }

        /// <summary>
        /// The API will either create or update a lead record based upon
        /// the values provided in the paramsSyncLead. The API also allows for fine 
        /// tuning of the lead creation/updation using the other values provided in the request.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="MktowsContextHeader">Metadata for this request</param>
        /// <param name="paramsSyncLead">syncLead input parameters.</param>
        /// <returns>
        /// Returns the lead record with the success/fail indicator and 
        /// IdNum of the lead, status of the lead and any error messages associated with the lead.
        /// </returns>
        public SuccessSyncLead syncLead(AuthenticationHeaderInfo AuthenticationHeader,
            MktowsContextHeaderInfo MktowsContextHeader,
            ParamsSyncLead paramsSyncLead)
        {
            syncLeadRequest inValue = new syncLeadRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.MktowsContextHeader = MktowsContextHeader;
            inValue.paramsSyncLead = paramsSyncLead;
            return ((MktowsPort) (this)).syncLead(inValue).successSyncLead;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginsyncLead(syncLeadRequest request, System.AsyncCallback callback,
            object asyncState)
        {
            return Channel.BeginsyncLead(request, callback, asyncState);
        }

        /// <summary>
        /// The API will either create or update a lead record based upon
        /// the values provided in the paramsSyncLead. The API also allows for fine 
        /// tuning of the lead creation/updation using the other values provided in the request.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="MktowsContextHeader">Metadata for this request</param>
        /// <param name="paramsSyncLead">syncLead input parameters.</param>
        /// <returns>
        /// Returns the lead record with the success/fail indicator and 
        /// IdNum of the lead, status of the lead and any error messages associated with the lead.
        /// </returns>
        public System.IAsyncResult BeginsyncLead(AuthenticationHeaderInfo AuthenticationHeader,
            MktowsContextHeaderInfo MktowsContextHeader, ParamsSyncLead paramsSyncLead, System.AsyncCallback callback,
            object asyncState)
        {
            syncLeadRequest inValue = new syncLeadRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.MktowsContextHeader = MktowsContextHeader;
            inValue.paramsSyncLead = paramsSyncLead;
            return ((MktowsPort) (this)).BeginsyncLead(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncLeadResponse MktowsPort.EndsyncLead(System.IAsyncResult result)
        {
            return Channel.EndsyncLead(result);
        }

        /// <summary>
        /// The API will either create or update a lead record based upon
        /// the values provided in the paramsSyncLead. The API also allows for fine 
        /// tuning of the lead creation/updation using the other values provided in the request.
        /// </summary>
        /// <returns>
        /// Returns the lead record with the success/fail indicator and 
        /// IdNum of the lead, status of the lead and any error messages associated with the lead.
        /// </returns>
        public SuccessSyncLead EndsyncLead(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndsyncLead(result).successSyncLead;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncMultipleLeadsResponse MktowsPort.syncMultipleLeads(syncMultipleLeadsRequest request)
        {
            return Channel.syncMultipleLeads(request);
        }

        /// <summary>
        /// The API will either create or update multiple lead
        /// record based upon the values provided in the paramsSyncMultipleLeads.
        /// The API also allows for fine tuning of the lead creation/updation
        /// using the other values provided in the request.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsSyncMultipleLeads">syncMultipleLeads input parameters.</param>
        /// <returns>
        /// Returns the lead record with the success/fail indicator and 
        /// IdNum of the lead, status of the lead and any error messages associated with the lead.
        /// </returns>
        public SuccessSyncMultipleLeads syncMultipleLeads(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsSyncMultipleLeads paramsSyncMultipleLeads)
        {
            syncMultipleLeadsRequest inValue = new syncMultipleLeadsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsSyncMultipleLeads = paramsSyncMultipleLeads;
            return ((MktowsPort) (this)).syncMultipleLeads(inValue).successSyncMultipleLeads;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginsyncMultipleLeads(syncMultipleLeadsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginsyncMultipleLeads(request, callback, asyncState);
        }

        /// <summary>
        /// The API will either create or update multiple lead
        /// record based upon the values provided in the paramsSyncMultipleLeads.
        /// The API also allows for fine tuning of the lead creation/updation
        /// using the other values provided in the request.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsSyncMultipleLeads">syncMultipleLeads input parameters.</param>
        /// <returns>
        /// Returns the lead record with the success/fail indicator and 
        /// IdNum of the lead, status of the lead and any error messages associated with the lead.
        /// </returns>
        public System.IAsyncResult BeginsyncMultipleLeads(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsSyncMultipleLeads paramsSyncMultipleLeads,
            System.AsyncCallback callback, object asyncState)
        {
            syncMultipleLeadsRequest inValue = new syncMultipleLeadsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsSyncMultipleLeads = paramsSyncMultipleLeads;
            return ((MktowsPort) (this)).BeginsyncMultipleLeads(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncMultipleLeadsResponse MktowsPort.EndsyncMultipleLeads(System.IAsyncResult result)
        {
            return Channel.EndsyncMultipleLeads(result);
        }

        /// <summary>
        /// The API will either create or update multiple lead
        /// record based upon the values provided in the paramsSyncMultipleLeads.
        /// The API also allows for fine tuning of the lead creation/updation
        /// using the other values provided in the request.
        /// </summary>
        /// <returns>
        /// Returns the lead record with the success/fail indicator and 
        /// IdNum of the lead, status of the lead and any error messages associated with the lead.
        /// </returns>
        public SuccessSyncMultipleLeads EndsyncMultipleLeads(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndsyncMultipleLeads(result).successSyncMultipleLeads;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncCustomObjectsResponse MktowsPort.syncCustomObjects(syncCustomObjectsRequest request)
        {
            return Channel.syncCustomObjects(request);
        }

        /// <summary>
        /// The API will either create or update custom
        /// objects based upon the values provided in the paramsSyncCustomObjects.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsSyncCustomObjects">syncCustomObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects which have either 
        /// been created or updated based upon the parameters specified in the request.
        /// </returns>
        public SuccessSyncCustomObjects syncCustomObjects(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsSyncCustomObjects paramsSyncCustomObjects)
        {
            syncCustomObjectsRequest inValue = new syncCustomObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsSyncCustomObjects = paramsSyncCustomObjects;
            return ((MktowsPort) (this)).syncCustomObjects(inValue).successSyncCustomObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginsyncCustomObjects(syncCustomObjectsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginsyncCustomObjects(request, callback, asyncState);
        }

        /// <summary>
        /// The API will either create or update custom
        /// objects based upon the values provided in the paramsSyncCustomObjects.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsSyncCustomObjects">syncCustomObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects which have either been created 
        /// or updated based upon the parameters specified in the request.
        /// </returns>
        public System.IAsyncResult BeginsyncCustomObjects(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsSyncCustomObjects paramsSyncCustomObjects, System.AsyncCallback callback, object asyncState)
        {
            syncCustomObjectsRequest inValue = new syncCustomObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsSyncCustomObjects = paramsSyncCustomObjects;
            return ((MktowsPort) (this)).BeginsyncCustomObjects(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        syncCustomObjectsResponse MktowsPort.EndsyncCustomObjects(System.IAsyncResult result)
        {
            return Channel.EndsyncCustomObjects(result);
        }

        /// <summary>
        /// The API will either create or update custom
        /// objects based upon the values provided in the paramsSyncCustomObjects.
        /// </summary>
        /// <returns>
        /// Returns a list of custom objects which have 
        /// either been created or updated based upon the parameters specified in the request.
        /// </returns>
        public SuccessSyncCustomObjects EndsyncCustomObjects(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndsyncCustomObjects(result).successSyncCustomObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        deleteCustomObjectsResponse MktowsPort.deleteCustomObjects(deleteCustomObjectsRequest request)
        {
            return Channel.deleteCustomObjects(request);
        }

        /// <summary>
        /// The API will perform a delete action for the specified 
        /// entity type using the specified key and keyValue provided.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsDeleteCustomObjects">deleteCustomObjects input parameters.</param>
        /// <returns>
        /// Returns a success/fail indicator with error details 
        /// if the delete action fails for a record.
        /// </returns>
        public SuccessDeleteCustomObjects deleteCustomObjects(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsDeleteCustomObjects paramsDeleteCustomObjects)
        {
            deleteCustomObjectsRequest inValue = new deleteCustomObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsDeleteCustomObjects = paramsDeleteCustomObjects;
            return ((MktowsPort) (this)).deleteCustomObjects(inValue).successDeleteCustomObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegindeleteCustomObjects(deleteCustomObjectsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegindeleteCustomObjects(request, callback, asyncState);
        }

        /// <summary>
        /// The API will perform a delete action for the specified 
        /// entity type using the specified key and keyValue provided.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsDeleteCustomObjects">deleteCustomObjects input parameters.</param>
        /// <returns>
        /// Returns a success/fail indicator with error details 
        /// if the delete action fails for a record.
        /// </returns>
        public System.IAsyncResult BegindeleteCustomObjects(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsDeleteCustomObjects paramsDeleteCustomObjects, System.AsyncCallback callback, object asyncState)
        {
            deleteCustomObjectsRequest inValue = new deleteCustomObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsDeleteCustomObjects = paramsDeleteCustomObjects;
            return ((MktowsPort) (this)).BegindeleteCustomObjects(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        deleteCustomObjectsResponse MktowsPort.EnddeleteCustomObjects(System.IAsyncResult result)
        {
            return Channel.EnddeleteCustomObjects(result);
        }

        /// <summary>
        /// The API will perform a delete action for the specified 
        /// entity type using the specified key and keyValue provided.
        /// </summary>
        /// <returns>
        /// Returns a success/fail indicator with error details if the delete action fails for a record.
        /// </returns>
        public SuccessDeleteCustomObjects EnddeleteCustomObjects(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EnddeleteCustomObjects(result).successDeleteCustomObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getCustomObjectsResponse MktowsPort.getCustomObjects(getCustomObjectsRequest request)
        {
            return Channel.getCustomObjects(request);
        }

        /// <summary>
        /// The API will return a list of custom objects based upon the 
        /// search criteria provided in the filter, mktoCustomObjectName, and either strKeyList input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetCustomObjects">getCustomObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects based upon the input filter and mktoCustomObjectName.
        /// </returns>
        public SuccessGetCustomObjects getCustomObjects(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetCustomObjects paramsGetCustomObjects)
        {
            getCustomObjectsRequest inValue = new getCustomObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetCustomObjects = paramsGetCustomObjects;
            return ((MktowsPort) (this)).getCustomObjects(inValue).successGetCustomObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetCustomObjects(getCustomObjectsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BegingetCustomObjects(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return a list of custom objects based upon the 
        /// search criteria provided in the filter, mktoCustomObjectName, and either strKeyList input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetCustomObjects">getCustomObjects input parameters.</param>
        /// <returns>
        /// Returns a list of custom objects based upon the input filter and mktoCustomObjectName.
        /// </returns>
        public System.IAsyncResult BegingetCustomObjects(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetCustomObjects paramsGetCustomObjects, System.AsyncCallback callback, object asyncState)
        {
            getCustomObjectsRequest inValue = new getCustomObjectsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetCustomObjects = paramsGetCustomObjects;
            return ((MktowsPort) (this)).BegingetCustomObjects(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getCustomObjectsResponse MktowsPort.EndgetCustomObjects(System.IAsyncResult result)
        {
            return Channel.EndgetCustomObjects(result);
        }

        /// <summary>
        /// The API will return a list of custom objects based upon the 
        /// search criteria provided in the filter, mktoCustomObjectName, and either strKeyList input.
        /// </summary>
        /// <returns>
        /// Returns a list of custom objects based upon the input filter and mktoCustomObjectName.
        /// </returns>
        public SuccessGetCustomObjects EndgetCustomObjects(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetCustomObjects(result).successGetCustomObjects;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        mergeLeadsResponse MktowsPort.mergeLeads(mergeLeadsRequest request)
        {
            return Channel.mergeLeads(request);
        }

        /// <summary>
        /// This API will merge the losing leads into the winning lead.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsMergeLeads">mergeLeads input parameters.</param>
        /// <returns>
        /// This API will merge the losing leads into the winning lead.
        /// </returns>
        public SuccessMergeLeads mergeLeads(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsMergeLeads paramsMergeLeads)
        {
            mergeLeadsRequest inValue = new mergeLeadsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsMergeLeads = paramsMergeLeads;
            return ((MktowsPort) (this)).mergeLeads(inValue).successMergeLeads;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BeginmergeLeads(mergeLeadsRequest request,
            System.AsyncCallback callback, object asyncState)
        {
            return Channel.BeginmergeLeads(request, callback, asyncState);
        }

        /// <summary>
        /// This API will merge the losing leads into the winning lead.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsMergeLeads">mergeLeads input parameters.</param>
        /// <returns>
        /// This API will merge the losing leads into the winning lead.
        /// </returns>
        public System.IAsyncResult BeginmergeLeads(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsMergeLeads paramsMergeLeads, System.AsyncCallback callback, object asyncState)
        {
            mergeLeadsRequest inValue = new mergeLeadsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsMergeLeads = paramsMergeLeads;
            return ((MktowsPort) (this)).BeginmergeLeads(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        mergeLeadsResponse MktowsPort.EndmergeLeads(System.IAsyncResult result)
        {
            return Channel.EndmergeLeads(result);
        }

        /// <summary>
        /// This API will merge the losing leads into the winning lead.
        /// </summary>
        /// <returns>
        /// This API will merge the losing leads into the winning lead.
        /// </returns>
        public SuccessMergeLeads EndmergeLeads(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndmergeLeads(result).successMergeLeads;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getChannelsResponse MktowsPort.getChannels(getChannelsRequest request)
        {
            return Channel.getChannels(request);
        }

        /// <summary>
        /// The API will return a list of the channels and channel programs and 
        /// their associated tactics based on the searchType parameter provided in the paramsGetChannels input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetChannels">getChannels input parameters.</param>
        /// <returns>
        /// Returns a list of the channels and channel programs and 
        /// their associated tactics based on the searchType parameter provided in the paramsGetChannels input.
        /// </returns>
        public SuccessGetChannels getChannels(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetChannels paramsGetChannels)
        {
            getChannelsRequest inValue = new getChannelsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetChannels = paramsGetChannels;
            return ((MktowsPort) (this)).getChannels(inValue).successGetChannels;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetChannels(getChannelsRequest request, System.AsyncCallback callback,
            object asyncState)
        {
            return Channel.BegingetChannels(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return a list of the channels and channel programs and 
        /// their associated tactics based on the searchType parameter provided in the paramsGetChannels input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetChannels">getChannels input parameters.</param>
        /// <returns>
        /// Returns a list of the channels and channel programs and 
        /// their associated tactics based on the search Type parameter provided in the paramsGetChannels input.
        /// </returns>
        public System.IAsyncResult BegingetChannels(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetChannels paramsGetChannels, System.AsyncCallback callback, object asyncState)
        {
            getChannelsRequest inValue = new getChannelsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetChannels = paramsGetChannels;
            return ((MktowsPort) (this)).BegingetChannels(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getChannelsResponse MktowsPort.EndgetChannels(System.IAsyncResult result)
        {
            return Channel.EndgetChannels(result);
        }

        /// <summary>
        /// The API will return a list of the channels and channel programs and 
        /// their associated tactics based on the searchType parameter provided in the paramsGetChannels input.
        /// </summary>
        /// <returns>
        /// Returns a list of the channels and channel programs and 
        /// their associated tactics based on the searchType parameter provided in the paramsGetChannels input.
        /// </returns>
        public SuccessGetChannels EndgetChannels(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetChannels(result).successGetChannels;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getTagsResponse MktowsPort.getTags(getTagsRequest request)
        {
            return Channel.getTags(request);
        }

        /// <summary>
        /// The API will return a list of the tags based on the searchType parameter provided in the paramsGetTags input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetTags">getTags input parameters.</param>
        /// <returns>Returns a list of tags and their data types.</returns>
        public SuccessGetTags getTags(
            AuthenticationHeaderInfo AuthenticationHeader, ParamsGetTags paramsGetTags)
        {
            getTagsRequest inValue = new getTagsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetTags = paramsGetTags;
            return ((MktowsPort) (this)).getTags(inValue).successGetTags;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult MktowsPort.BegingetTags(getTagsRequest request, System.AsyncCallback callback,
            object asyncState)
        {
            return Channel.BegingetTags(request, callback, asyncState);
        }

        /// <summary>
        /// The API will return a list of the tags based on the searchType parameter provided in the paramsGetTags input.
        /// </summary>
        /// <param name="AuthenticationHeader">
        /// Credentials for authenticating Marketo Web API service request.
        /// </param>
        /// <param name="paramsGetTags">getTags input parameters.</param>
        /// <returns>Returns a list of tags and their data types.</returns>
        public System.IAsyncResult BegingetTags(AuthenticationHeaderInfo AuthenticationHeader,
            ParamsGetTags paramsGetTags, System.AsyncCallback callback, object asyncState)
        {
            getTagsRequest inValue = new getTagsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.paramsGetTags = paramsGetTags;
            return ((MktowsPort) (this)).BegingetTags(inValue, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        getTagsResponse MktowsPort.EndgetTags(System.IAsyncResult result)
        {
            return Channel.EndgetTags(result);
        }

        /// <summary>
        /// The API will return a list of the tags based on the searchType parameter provided in the paramsGetTags input.
        /// </summary>
        /// <returns>Returns a list of tags and their data types.</returns>
        public SuccessGetTags EndgetTags(System.IAsyncResult result)
        {
            return ((MktowsPort) (this)).EndgetTags(result).successGetTags;
        }
    }
}
