namespace EPiServer.MarketingAutomationIntegration.Marketo.Views.Marketo.Admin
{
    public partial class Settings
    {
        protected global::EPiServer.UI.WebControls.RefreshFrame frameUpdater;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pStatusMessage;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSettings;

        protected global::System.Web.UI.WebControls.TextBox txtEndpoint;

        protected global::System.Web.UI.WebControls.TextBox txtClientId;

        protected global::System.Web.UI.WebControls.TextBox txtClientSecret;

        protected global::System.Web.UI.WebControls.TextBox txtEndpointUrl;

        protected global::System.Web.UI.WebControls.TextBox txtUserId;

        protected global::System.Web.UI.WebControls.TextBox txtEncryptionKey;

        protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton optUseTrackingCode;

        protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton optNoTrackingCode;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divTrackingCode;

        protected global::System.Web.UI.WebControls.TextBox txtTracking;

        protected global::System.Web.UI.WebControls.CustomValidator cvTrackingCode;

        protected global::EPiServer.UI.WebControls.ToolButton btnSave;
    }
}
