/*
 * Edit-mode control for PersonalizationDynamicContent that lists the active provider's databases
 * that support dynamic content and shows the selected database's filtered columns as draggable
 * tags beside a text area for the template. Page_Load rebinds the database list on every request,
 * restores the saved settings on first load, then calls BindControls to build the tags.
 * PrepareForSave copies the selected database and the text back into the content's Value.
 */
namespace EPiServer.MarketingAutomationIntegration.Views.Edit.DynamicContent
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using EPiServer.DynamicContent;
	using EPiServer.MarketingAutomationIntegration.Core;
	using EPiServer.MarketingAutomationIntegration.Domain;
	using EPiServer.XForms.WebControls;

	public partial class PersonalizationEdit : DynamicContentEditControl
	{
		private IProvider Provider
		{
			get
			{
				var ctx = Core.WorkingContext.Current;
				if (ctx == null)
					return null;
				return ctx.ActiveProvider;
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Provider == null) return;

			var dynamicContent = this.DynamicContent as PersonalizationDynamicContent;
			this.ddlDatabase.DataSource = this.GetSupportedDatabases();
			this.ddlDatabase.DataTextField = "Name";
			this.ddlDatabase.DataValueField = "Id";
			this.ddlDatabase.DataBind();

			// A postback raised by the database list itself clears the text area.
			if (ddlDatabase.UniqueID == Request.Params["__EVENTTARGET"])
			{
				this.txtDroppable.InnerText = string.Empty;
			}

			if (!IsPostBack && dynamicContent.Value != null)
			{
				this.txtDroppable.InnerText = dynamicContent.Value.Text;
				this.ddlDatabase.SelectedValue = dynamicContent.Value.Database;
			}
			else
			{
				// On postbacks the posted selection is applied again after the DataBind above.
				this.ddlDatabase.SelectedValue = Request.Form[ddlDatabase.UniqueID];
			}

			BindControls();
		}

		private void BindControls()
		{
			if (Provider == null) return;

			var selectedDatabaseId = ddlDatabase.SelectedValue;

			var databases = GetSupportedDatabases();
			if (databases == null) return;
			// An unmatched or empty selection falls back to the first database, so tags appear
			// before anything is chosen.
			var selectedDatabase = databases.Where(db => db.Id.ToString() == selectedDatabaseId).FirstOrDefault() ?? databases.FirstOrDefault();

			if (selectedDatabase != null)
			{
				var columns = Provider.Services.ListService.GetFilteredListColumns(selectedDatabase.Id).ToList();
				foreach (var column in columns)
				{
					var tagCol = new HtmlGenericControl("div");
					tagCol.Attributes.Add("class", "draggable");
					tagCol.InnerText = column;
					this.pnlDraggable.Controls.Add(tagCol);
				}
			}
		}

		private List<IDataList> GetSupportedDatabases()
		{
			var databases = Provider.Services.ListService.GetDatabases();
			if (databases != null)
			{
				// Databases without FeatureSupport are kept; the others only when they support
				// dynamic content.
				databases = databases.Where(i => i.FeatureSupport == null || ((i.FeatureSupport != null) && (i.FeatureSupport.IsSupportedInDynamicContent)));
				return databases.ToList();
			}
			return null;
		}

		public override void PrepareForSave()
		{
			if (string.IsNullOrWhiteSpace(this.ddlDatabase.SelectedValue))
			{
				// With no database selected, a validator carrying the translated message is added
				// and Value keeps its previous contents.
				this.Page.Validators.Add(new StaticValidator(this.Translate("/episerver/mai/admin/noprovider")));
				return;
			}

			var dynamicContent = (PersonalizationDynamicContent)this.DynamicContent;
			dynamicContent.Value = new PersonalizationContentValue
			{
				Text = this.txtDroppable.InnerText,
				Database = ddlDatabase.SelectedValue
			};
		}
	}
}
