namespace EPiServer.ConnectForMarketo.MarketoAPIBindings {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncLeadRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public EPiServer.ConnectForMarketo.MarketoAPIBindings.AuthenticationHeaderInfo AuthenticationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public EPiServer.ConnectForMarketo.MarketoAPIBindings.MktowsContextHeaderInfo MktowsContextHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public EPiServer.ConnectForMarketo.MarketoAPIBindings.ParamsSyncLead paramsSyncLead;
        
        public syncLeadRequest() {
        }
        
        public syncLeadRequest(EPiServer.ConnectForMarketo.MarketoAPIBindings.AuthenticationHeaderInfo AuthenticationHeader, EPiServer.ConnectForMarketo.MarketoAPIBindings.MktowsContextHeaderInfo MktowsContextHeader, EPiServer.ConnectForMarketo.MarketoAPIBindings.ParamsSyncLead paramsSyncLead) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.MktowsContextHeader = MktowsContextHeader;
            this.paramsSyncLead = paramsSyncLead;
        }
    }
}
