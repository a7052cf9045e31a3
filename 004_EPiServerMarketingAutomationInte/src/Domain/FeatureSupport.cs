namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public class FeatureSupport
    {

        /// <summary>
        /// Is Feature support provided in the visitor groups
        /// </summary>
        private bool _isSupportedInVisitorGroups = true;
        public bool IsSupportedInVisitorGroups
        {
            get { return _isSupportedInVisitorGroups; }
            set { _isSupportedInVisitorGroups = value; }
        }

        /// <summary>
        /// Is Feature support provided in the Dynamic Content
        /// </summary>
        private bool _isSupportedInDynamicContent = true;
        public bool IsSupportedInDynamicContent
        {
            get { return _isSupportedInDynamicContent; }
            set { _isSupportedInDynamicContent = value; }
        }
    }
}
