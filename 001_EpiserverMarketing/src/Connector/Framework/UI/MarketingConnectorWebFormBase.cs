using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.Shell.WebForms;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Episerver.Marketing.Connector.Framework.UI
{
    /// <summary>
    /// Admin page with one settings control per active connector of type TConnector. Dynamic
    /// controls must be rebuilt in OnInit on every request, so the total row count, including one
    /// unsaved row, is carried in the .MaiTotalControlCount cookie.
    /// </summary>
    public class MarketingConnectorWebFormBase<TControl, TConnector> : WebFormsBase 
        where TControl : MarketingConnectorSettingsControl
        where TConnector : IMarketingConnector, new()
    {
        protected PlaceHolder ConnectorControlsContainer;
        protected Button uxAdd;
        protected HtmlGenericControl parentStatusMessage;

        /// <summary>
        /// Constructor
        /// </summary>
        public MarketingConnectorWebFormBase()
        {
            ConnectorControlsContainer = new PlaceHolder();
            this.uxAdd = new Button();
            parentStatusMessage = new HtmlGenericControl();
        }

        /// <summary>
        /// Handle on load event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
        }

        /// <summary>
        /// Handle on init event
        /// </summary>
        /// <param name="e">All control events</param>
        protected override void OnInit(EventArgs e)
        {
            if (!PrincipalInfo.HasAdminAccess)
            {
                throw new AccessDeniedException();
            }

            List<IMarketingConnector> connectors = GetConnectorList();
            int iControlCount = connectors.Count;

            // A missing cookie counts as empty.
            bool isControlCountEmpty = string.IsNullOrEmpty(Request.Cookies[".MaiTotalControlCount"]?.Value);

            // If this is a post back, we want to reference the control count cookie in our update methods
            // Otherwise, set the control count cookie to zero
            if (!Page.IsPostBack)
            {
                // On a first GET, a stale count from an earlier visit is cleared so it cannot add
                // a phantom blank row.
                Response.Cookies[".MaiTotalControlCount"].Value = "";

                // Ensure to clear out any existing request cookies, if they exist
                if (!isControlCountEmpty)
                {
                    // The request cookie is also blanked so that later reads in this request see
                    // no count.
                    Request.Cookies[".MaiTotalControlCount"].Value = "";
                }

            }
            else
            {
                // Set the control count to what is indicated in our cookie. This indicates our
                // true total number of controls, and we will iterate to add the missing ones
                if (!isControlCountEmpty)
                {
                    // On postback the cookie holds the total rows. For example, 2 stored
                    // connectors plus Add gives "3". A non-numeric value makes int.Parse throw.
                    iControlCount = int.Parse(Request.Cookies[".MaiTotalControlCount"].Value);
                }
            }

            // If we have set control count to 0, we no connectors exist
            // We wish to load a single connector with blank values to enter new credentials
            if (iControlCount == 0)
            {
                var i = Activator.CreateInstance<TConnector>();
                var c = Activator.CreateInstance<TConnector>();
                c.InstanceId = i.Id;
                TControl uxControl = GetNewControl(c, "ConnectorControl0");

                // Save-only buttons are used only when nothing is stored. A cookie of "0" with
                // stored connectors keeps the control's defaults.
                if (connectors.Count == 0)
                {
                    uxControl.SetButtonStates(false, true, false);
                }

                // AddAt(0) puts each new control first, so rows display in reverse order of
                // creation and the newest is on top.
                ConnectorControlsContainer.Controls.AddAt(0, uxControl);
                uxAdd.Enabled = false;
            }
            else
            {
                // Iterate from 0 until the next control value starts
                int iNum = 0;
                foreach (var con in connectors)
                {
                    var mCon = (TConnector)con;
                    // IDs ConnectorControl0..n must be the same across postbacks so that view
                    // state and button events reach the matching row.
                    MarketingConnectorSettingsControl uxControl = GetNewControl(mCon, $"ConnectorControl{iNum}");
                    uxControl.SetButtonStates(true, false, true);
                    ConnectorControlsContainer.Controls.AddAt(0, uxControl);
                    iNum++;
                }

                // A cookie exactly one above the stored count means Add was clicked on the
                // previous request. The unsaved row is rebuilt with the same ID, e.g. 2 stored and
                // "3" gives ConnectorControl2. Other differences add nothing.
                if (iControlCount - iNum == 1)
                {
                    var c = Activator.CreateInstance<TConnector>();
                    c.InstanceId = Guid.NewGuid();

                    TControl uxControl = GetNewControl(c, $"ConnectorControl{iNum}");
                    uxControl.SetButtonStates(false, true, true);
                    ConnectorControlsContainer.Controls.AddAt(0, uxControl);
                }

                uxAdd.Enabled = true;
            }

            uxAdd.Text = LocalizationService.Current.GetString("/episerver/marketing/connectors/common/addbutton");

            DataBind();
            base.OnInit(e);
        }

        /// <summary>
        /// Handles the add button click realization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AddClick(object sender, EventArgs e)
        {
            // The count includes the new row, and its ID is count - 1. With 2 rows the cookie
            // becomes "3" and the ID ConnectorControl2, which is what OnInit rebuilds on the next
            // postback.
            int iNum = ConnectorControlsContainer.Controls.Count + 1;
            Response.Cookies[".MaiTotalControlCount"].Value = iNum.ToString();

            // The other rows are locked, with messages cleared, until the new row is saved or
            // removed.
            foreach (var con in ConnectorControlsContainer.Controls)
            {
                (con as MarketingConnectorSettingsControl).ResetStatusMessages();
                (con as MarketingConnectorSettingsControl).SetButtonStates(false, false, false);
            }

            var newConnector = Activator.CreateInstance<TConnector>();
            newConnector.InstanceId = Guid.NewGuid();
            TControl uxControl = GetNewControl(newConnector, $"ConnectorControl{iNum - 1}");
            uxControl.SetButtonStates(false, true, true);
            this.ConnectorControlsContainer.Controls.AddAt(0, uxControl);
            ConnectorControlsContainer.DataBind();
            uxAdd.Enabled = false;
            parentStatusMessage.InnerText = "";
            parentStatusMessage.Visible = false;
        }

        /// <summary>
        /// Handles the delegate event of connector saved
        /// </summary>
        /// <param name="control">the control being wired to the save method</param>
        internal void ControlConnectorSaved(MarketingConnectorSettingsControl control)
        {
            uxAdd.Enabled = true;
            parentStatusMessage.InnerText = "";
            parentStatusMessage.Visible = false;
            // After any save, every row returns to view mode. Only the saved row keeps its status
            // messages.
            foreach (MarketingConnectorSettingsControl con in this.ConnectorControlsContainer.Controls)
            {
                if (con != control)
                {
                    con.ResetStatusMessages();
                }
                con.SetButtonStates(true, false, true);
            }
        }

        /// <summary>
        /// Handles the delagate method of editing the connector
        /// </summary>
        /// <param name="control">control being wired to the edit method</param>
        internal void ControlConnectorEdit(MarketingConnectorSettingsControl control)
        {
            uxAdd.Enabled = false;
            parentStatusMessage.InnerText = "";
            parentStatusMessage.Visible = false;
            // While one row is edited, only that row can save or remove, and Add stays disabled.
            foreach (MarketingConnectorSettingsControl con in this.ConnectorControlsContainer.Controls)
            {
                if (con == control)
                {
                    con.SetButtonStates(false, true, true);
                }
                else
                {
                    con.SetButtonStates(false, false, false);
                }
            }
        }

        /// <summary>
        /// Handles the delegate method of removing the connector
        /// </summary>
        /// <param name="controlToRemove">Control to remove</param>
        internal void ControlConnectorRemoved(MarketingConnectorSettingsControl controlToRemove, IMarketingConnector connector)
        {
            ConnectorControlsContainer.Controls.Remove(controlToRemove);
            // The cookie follows the remaining row count so that the next OnInit rebuilds exactly
            // these rows.
            Response.Cookies[".MaiTotalControlCount"].Value = ConnectorControlsContainer.Controls.Count.ToString();

            string removedString = LocalizationService.Current.GetString("/episerver/marketing/connectors/common/removedmessage");
            if (connector != null)
            {
                parentStatusMessage.InnerText = removedString + ":" + connector.Name;
                parentStatusMessage.Visible = true;
            }

            // Removing the last row leaves a blank row for new credentials, as on a first visit
            // with no connectors.
            if (int.Parse(Response.Cookies[".MaiTotalControlCount"].Value) == 0)
            {
                var newConnector = Activator.CreateInstance<TConnector>();
                newConnector.InstanceId = Guid.NewGuid();

                TControl uxControl = GetNewControl(newConnector, "ConnectorControl0");
                if (GetConnectorList().FindAll(con => con.Id == newConnector.Id).Count == 0)
                {
                    uxControl.SetButtonStates(false, true, false);
                    uxAdd.Enabled = false;
                }
                if (connector == null)
                {
                    //added new but cancelled...allow adding again
                    uxAdd.Enabled = true;
                }
                ConnectorControlsContainer.Controls.AddAt(0, uxControl);
                uxAdd.Enabled = false;
            }
            else
            {
                // Set the names of each control back to its appropriate value for divider
                int iOriginalControlCnt = int.Parse(Response.Cookies[".MaiTotalControlCount"].Value) - 1;
                foreach (TControl uxControl in ConnectorControlsContainer.Controls)
                {
                    uxControl.ID = $"ConnectorControl{iOriginalControlCnt}";
                    uxControl.SetButtonStates(true, false, true);
                    uxControl.ResetStatusMessages();
                    iOriginalControlCnt--;
                }

                uxAdd.Enabled = true;
            }
        }
        
        /// <summary>
        /// Gets a new control of the specified type and its id
        /// </summary>
        /// <param name="connector">The connector to get</param>
        /// <param name="id">the control id</param>
        /// <returns>the new type of control</returns>
        private TControl GetNewControl(IMarketingConnector connector, string id = "")
        {
            // This yields null if SettingsControl.ascx does not derive from TControl. Each
            // control's events are wired to this page's handlers.
            var control = LoadControl("SettingsControl.ascx") as TControl;
            control.Connector = connector;
            if (!string.IsNullOrEmpty(id))
            {
                control.ID = id;
            }
            control.ConnectorSaved += ControlConnectorSaved;
            control.RemoveConnector += ControlConnectorRemoved;
            control.EditConnector += ControlConnectorEdit;
            return control;
        }

        /// <summary>
        /// Gets a list of all active connectors for this type
        /// </summary>
        /// <returns>a generic type collection</returns>
        private List<IMarketingConnector> GetConnectorList()
        {
            var mgr = ServiceLocator.Current.GetInstance<MarketingConnectorManager>();
            // Keeps only active connectors whose Id matches that of a fresh TConnector. A new
            // instance is created for each element compared.
            return mgr.GetActiveConnectors().FindAll(connector => connector.Id == Activator.CreateInstance<TConnector>().Id);
        }
    }
}
