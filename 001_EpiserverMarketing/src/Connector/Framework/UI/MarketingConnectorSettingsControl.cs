using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Episerver.Marketing.Connector.Framework.Data;

namespace Episerver.Marketing.Connector.Framework.UI
{
    /// <summary>
    /// One settings row for a single connector. The host page handles saving, editing and removing
    /// through the three events below, and the row refuses to load for users without admin access.
    /// </summary>
    public class MarketingConnectorSettingsControl : UserControl
    {
        //control references
        protected Button uxEdit;
        protected Button uxSave;
        protected Button uxRemove;
        protected HtmlGenericControl pErrorMessage;
        protected HtmlGenericControl pStatusMessage;
        protected TextBox uxConnectorName;

        /// <summary>
        /// Declares a marketing conenctor
        /// </summary>
        public IMarketingConnector Connector { get; set; }

        /// <summary>
        /// Saved delegate method
        /// </summary>
        /// <param name="control">The control that is being saved</param>
        public delegate void ConnectorSavedDelegate(MarketingConnectorSettingsControl control);

        /// <summary>
        /// Edit delegate method
        /// </summary>
        /// <param name="control">The control that is being edited</param>
        public delegate void EditConnectorDelegate(MarketingConnectorSettingsControl control);

        /// <summary>
        /// Remove delegate method
        /// </summary>
        /// <param name="control">The control that will be removed</param>
        /// <param name="connector">The connector that will be removed</param>
        public delegate void RemoveConnectorDelegate(MarketingConnectorSettingsControl control, IMarketingConnector connector = null);

        /// <summary>
        /// Saved fire event
        /// </summary>
        public event ConnectorSavedDelegate ConnectorSaved;

        /// <summary>
        /// Remove fire event
        /// </summary>
        public event RemoveConnectorDelegate RemoveConnector;

        /// <summary>
        /// Edit fire event
        /// </summary>
        public event EditConnectorDelegate EditConnector;

        /// <summary>
        /// Constrctor
        /// </summary>
        public MarketingConnectorSettingsControl()
        {
            // Default instances keep every field non-null even when the markup declares no such
            // control. Both status messages start hidden.
            this.uxEdit = new Button();
            this.uxSave = new Button();
            this.uxRemove = new Button();
            this.uxConnectorName = new TextBox();
            this.pErrorMessage = new HtmlGenericControl() { Visible = false };
            this.pStatusMessage = new HtmlGenericControl() { Visible = false };
        }

        /// <summary>
        /// Fires the saved event
        /// </summary>
        public void RaiseConnectorSaved()
        {
            // A handler must be attached before this is raised, or the call throws
            // NullReferenceException. GetNewControl in the host page attaches all three.
            ConnectorSaved(this);
        }

        /// <summary>
        /// Fires the remove event
        /// </summary>
        /// <param name="control">The control that was removed</param>
        /// <param name="connector">The connector that was removed</param>
        public void RaiseRemoveConnector(MarketingConnectorSettingsControl control, IMarketingConnector connector = null)
        {
            RemoveConnector(control, connector);
        }

        /// <summary>
        /// Fires the edit event
        /// </summary>
        /// <param name="control">The control that es being edited</param>
        public void RaiseEditConnector(MarketingConnectorSettingsControl control)
        {
            EditConnector(control);
        }

        /// <summary>
        /// Handle on init event
        /// </summary>
        /// <param name="e">All control events</param>
        protected override void OnInit(EventArgs e)
        {
            // This check runs before any binding or cookie write, so nothing is set up for a
            // non-admin.
            if (!PrincipalInfo.HasAdminAccess)
            {
                throw new AccessDeniedException();
            }

            DataBind();
            uxSave.Text = LocalizationService.Current.GetString("/episerver/marketing/connectors/common/savebutton");
            uxRemove.Text = LocalizationService.Current.GetString("/episerver/marketing/connectors/common/removebutton");
            uxEdit.Text = LocalizationService.Current.GetString("/episerver/marketing/connectors/common/editbutton");
            // Through OnClientClick, the remove postback happens only when confirmRemove returns
            // true. It receives the name box's rendered client id.
            uxRemove.OnClientClick = "return confirmRemove('" + this.uxConnectorName.ClientID + "')";
            // Every init resets .MaiEdit to "False". Only EditClick sets it to "True".
            Response.Cookies[".MaiEdit"].Value = false.ToString();

            base.OnInit(e);
        }

        /// <summary>
        /// Resets all status messages
        /// </summary>
        public void ResetStatusMessages()
        {
            this.pErrorMessage.Visible = false;
            this.pErrorMessage.Style["display"] = "";
            this.pStatusMessage.Visible = false;
            this.pStatusMessage.Style["display"] = "";
        }

        /// <summary>
        /// Sets the state of all buttons
        /// </summary>
        /// <param name="enableEditButton">true to enable edit button, false to disable</param>
        /// <param name="enableSaveButton">true to enable save button, false to disable</param>
        /// <param name="enableRemoveButton">true to enable remove button, false to disable</param>
        public void SetButtonStates(bool enableEditButton, bool enableSaveButton, bool enableRemoveButton)
        {
            // Order matters. EnableEdit calls EnableForm(!edit) and EnableSave then calls
            // EnableForm(save), so the save flag decides the final form state. For example, (true,
            // false, true) leaves the form disabled.
            EnableEdit(enableEditButton);
            EnableSave(enableSaveButton);
            EnableRemove(enableRemoveButton);
        }

        /// <summary>
        /// Enables the remove button
        /// </summary>
        /// <param name="enabled">true to enable, false to disable</param>
        private void EnableRemove(bool enabled)
        {
            this.uxRemove.Enabled = enabled;
        }

        /// <summary>
        /// Enables the save button
        /// </summary>
        /// <param name="enabled">true to enable, false to disable</param>
        private void EnableSave(bool enabled)
        {
            this.uxSave.Enabled = enabled;
            EnableForm(enabled);
        }

        /// <summary>
        /// Enables the edit button
        /// </summary>
        /// <param name="enabled">true to enable, false to disable</param>
        private void EnableEdit(bool enabled)
        {
            this.uxEdit.Enabled = enabled;
            // Taken alone, the form is editable exactly when the edit button is disabled.
            EnableForm(!enabled);
        }

        /// <summary>
        /// Handle save button click realization
        /// </summary>
        public virtual void SaveClick()
        {
            // The event goes to the host first, which puts every row back in view mode. The edit
            // cookie is cleared afterwards.
            RaiseConnectorSaved();
            Response.Cookies[".MaiEdit"].Value = false.ToString();
        }

        /// <summary>
        /// Enables the form realization
        /// </summary>
        /// <param name="enabled"></param>
        public virtual void EnableForm(bool enabled)
        {
        }

        /// <summary>
        /// Handles the edit click realization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void EditClick(object sender, EventArgs e)
        {
            Response.Cookies[".MaiEdit"].Value = true.ToString();
            EditConnector(this);
        }

        /// <summary>
        /// Handle remove button click realization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void RemoveClick(object sender, EventArgs e)
        {
            MarketingConnectorManager mgr = ServiceLocator.Current.GetInstance<MarketingConnectorManager>();
            // Stored credentials are removed before the row goes. The connector is passed so the
            // host can show its name. If RemoveCredentials returns false, no event is raised and
            // the row stays.
            if (mgr.GetConnectorCredentials(this.Connector.Id.ToString(), this.Connector.InstanceId.ToString()) != null)
            {
                if (mgr.RemoveCredentials(this.Connector.Id.ToString(), this.Connector.InstanceId.ToString()))
                {
                    RemoveConnector(this, this.Connector);
                }
            }
            else
            {
                // A row that was never saved has no credentials. It is dropped with a null
                // connector, so no removed message is shown.
                RemoveConnector(this);
            }
        }

        /// <summary>
        /// Calidates the proposed name to ensure it is not being used by another connector
        /// </summary>
        /// <param name="proposedName">Proposed connector name</param>
        /// <param name="errorString">string to set if there is any error</param>
        /// <param name="isValid">flag to override true false value will not override if already set to false</param>
        /// <returns>bool: true if proposed name is valid, false if not</returns>
        public bool IsConnectorNameValid(string proposedName, ref bool isValid, out string errorString)
        {
            // isValid is only ever set to false, never to true, so a false from earlier checks by
            // the caller is kept.
            errorString = "";

            // Keeping the stored name, after trimming, skips the lookup, so re-saving a connector
            // under its own name passes. proposedName must not be null.
            if (proposedName.Trim() != GetCurrentConnectorName().Trim())
            {
                MarketingConnectorManager mgr = ServiceLocator.Current.GetInstance<MarketingConnectorManager>();
                // if not empty, then check to see if there are any matching connecter names
                if (mgr.GetActiveConnectors().FindIndex(con => con.Name == proposedName.Trim()) != -1)
                {
                    errorString = LocalizationService.Current.GetString("/EPiServer/marketing/connectors/common/uniquenameerror");
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Gets the current connector name for comparison to a proposed name
        /// </summary>
        /// <returns>Name of the current connector</returns>
        private string GetCurrentConnectorName()
        {
            MarketingConnectorManager mgr = ServiceLocator.Current.GetInstance<MarketingConnectorManager>();
            ConnectorCredentials creds = mgr.GetConnectorCredentials(this.Connector.Id.ToString(), this.Connector.InstanceId.ToString());
            // A row with no stored credentials compares against an empty name, so any non-empty
            // name is checked for uniqueness.
            if (creds == null)
            {
                return string.Empty;
            }
            return creds.ConnectorName;
        }
    }
}
