namespace EPiServer.MarketingAutomationIntegration.Silverpop.Views.Silverpop.Admin
{
    public partial class Settings
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pStatusMessage;

        protected global::System.Web.UI.WebControls.TextBox txtPodNumber;

        protected global::System.Web.UI.WebControls.TextBox txtClientId;

        protected global::System.Web.UI.WebControls.TextBox txtClientSecret;

        protected global::System.Web.UI.WebControls.TextBox txtRefreshToken;

        protected global::System.Web.UI.WebControls.RadioButtonList rblScriptOption;

        protected global::System.Web.UI.WebControls.TextBox txtCustomTracking;

        protected global::System.Web.UI.WebControls.TextBox txtFromName;

        protected global::System.Web.UI.WebControls.TextBox txtFromAddress;

        protected global::System.Web.UI.WebControls.TextBox txtReplyToAddress;

        protected global::EPiServer.UI.WebControls.ToolButton btnSave;
    }
}
