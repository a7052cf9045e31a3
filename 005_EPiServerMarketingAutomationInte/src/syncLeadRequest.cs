namespace EPiServer.MarketingAutomationIntegration.Marketo {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class syncLeadRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public AuthenticationHeaderInfo AuthenticationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.marketo.com/mktows/")]
        public MktowsContextHeaderInfo MktowsContextHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.marketo.com/mktows/", Order=0)]
        public ParamsSyncLead paramsSyncLead;
        
        public syncLeadRequest() {
        }
        
        public syncLeadRequest(AuthenticationHeaderInfo AuthenticationHeader, MktowsContextHeaderInfo MktowsContextHeader, ParamsSyncLead paramsSyncLead) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.MktowsContextHeader = MktowsContextHeader;
            this.paramsSyncLead = paramsSyncLead;
        }
    }
}
