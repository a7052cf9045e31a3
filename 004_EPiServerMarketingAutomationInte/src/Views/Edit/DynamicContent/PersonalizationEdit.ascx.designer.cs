namespace EPiServer.MarketingAutomationIntegration.Views.Edit.DynamicContent
{
	public partial class PersonalizationEdit
	{
		protected global::System.Web.UI.WebControls.Panel Data;

		protected global::System.Web.UI.WebControls.Label lblDatabase;

		protected global::System.Web.UI.WebControls.DropDownList ddlDatabase;

		protected global::System.Web.UI.WebControls.Label lblDraggable;

		protected global::System.Web.UI.WebControls.Panel pnlDraggable;

		protected global::System.Web.UI.WebControls.Label lblSystem;

		protected global::System.Web.UI.WebControls.Label lblDroppable;

		protected global::System.Web.UI.HtmlControls.HtmlTextArea txtDroppable;

		protected global::System.Web.UI.WebControls.Panel pnlError;
	}
}
