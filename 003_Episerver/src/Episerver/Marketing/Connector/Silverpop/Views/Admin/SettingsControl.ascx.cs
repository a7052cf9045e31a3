/*
 * Admin form for a Silverpop connector's settings: it loads stored credentials into the inputs,
 * checks and tests what the user enters, and saves it through MarketingConnectorManager. OnInit
 * checks admin rights and builds the tracking-script radio list. SaveClick runs during postback
 * event handling, before OnPreRender. It validates with HasValidFields, builds a credential
 * dictionary, tests it against the connector and saves it. OnPreRender then calls SetData to fill
 * the fields and show or hide the two tracking textboxes. The currentCredentials field carries
 * credentials from SaveClick or SetData to the later render steps, and GetDefaultScripts builds a
 * throwaway connector from the field values to get the default tracking code.
 */
using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Framework.UI;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Episerver.Marketing.Connector.Silverpop.Views.Admin
{
    /// <summary>
    /// Class UserControl.
    /// </summary>
    public class SettingsControl : MarketingConnectorSettingsControl
    {
        #region Private Members

        /// <summary>
        /// Current config object stored in the system.
        /// </summary>
        private ConnectorCredentials currentCredentials;

        #endregion

        #region Controls

        /// <summary>
        /// Control fields that ASP.NET binds, by matching ID, to the server controls declared in
        /// the .ascx markup.
        /// </summary>
        protected HtmlGenericControl controlDescription;
        protected Label lblConnectorName;
        protected Label uxConnectorNameRequired;
        /// <summary>
        /// The selected value is stored under the "EngagePodNumber" key and is read back into this
        /// list on first load.
        /// </summary>
        protected DropDownList ddlEngagePodNumber;
        protected TextBox txtClientId;
        protected Label uxClientIdRequired;
        protected TextBox txtClientSecret;
        protected Label uxClientSecretRequired;
        protected TextBox txtoAuthRefreshToken;
        protected Label uxRefreshTokenRequired;
        protected Label lblIncludeAllLists;
        protected CheckBox chkIncludeAllLists;
        protected Label lblDatabaseFolderId;
        protected TextBox txtDatabaseFolderId;
        /// <summary>
        /// Its items are added in OnInit with ScriptOption enum names as values, and every
        /// comparison in this class uses those names.
        /// </summary>
        protected RadioButtonList rbScriptOption;
        protected HtmlGenericControl divTrackingScripts;
        protected TextBox txtCustomTracking;
        protected TextBox txtDefaultTracking;

        #endregion

        #region  Overrides
        /// <summary>
        /// Runs after postback event handlers, so when SaveClick has just saved, SetData reloads
        /// the stored record before the form is drawn.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            try
            {
                // Any exception from SetData is swallowed, including the one caused when Connector
                // is not a SilverpopConnector and the cast yields null. The fields then keep their
                // posted or default values.
                SetData(Connector as SilverpopConnector);
            }
            catch
            {
                // Can't set the data, most likely new connector.
            }

            // Checking for the selected script option 
            if (currentCredentials != null && !IsPostBack)
            {
                // A value read from storage is the string posted by the radio list, such as
                // "CustomScripts". A missing key falls back to the enum NoScripts, and ToString
                // turns both into the same kind of name.
                var selectedScriptOption = currentCredentials.CredentialFields.ContainsKey("SelectedScriptOption")
                    ? currentCredentials.CredentialFields["SelectedScriptOption"]
                    : ScriptOption.NoScripts;
                rbScriptOption.SelectedValue = selectedScriptOption.ToString();
            }

            // Exactly one of three outcomes is chosen. The final else also catches any
            // unrecognised value and forces NoScripts, so at most one tracking textbox is shown.
            if (ScriptOption.DefaultScripts.ToString().Equals(rbScriptOption.SelectedValue))
            {
                txtDefaultTracking.Attributes["style"] = "display:block";
                txtCustomTracking.Attributes["style"] = "display: none";
            }
            else if (ScriptOption.CustomScripts.ToString().Equals(rbScriptOption.SelectedValue))
            {
                txtDefaultTracking.Attributes["style"] = "display: none";
                txtCustomTracking.Attributes["style"] = "display:block";
            }
            // If there is nothing stored in db then selecting the noscripts for the radiobuttons 
            else
            {
                // Resetting the selection here makes the radio list agree with the two hidden
                // textboxes.
                rbScriptOption.SelectedValue = ScriptOption.NoScripts.ToString();
                txtDefaultTracking.Attributes["style"] = "display: none";
                txtCustomTracking.Attributes["style"] = "display: none";
            }

            // Getting the default tracking script into the default script textbox 
            if (String.IsNullOrWhiteSpace(txtDefaultTracking.Text) && currentCredentials != null)
            {
                // This runs only when the box is still empty and credentials exist, because
                // GetDefaultScripts calls the remote API with the current field values; on failure
                // it returns "" and the box stays empty.
                txtDefaultTracking.Text = GetDefaultScripts();
            }
        }

        /// <summary>
        /// Items are added here on every request, before ASP.NET restores posted values, so the
        /// posted radio selection can match an item.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
           
            // Use the EPi access helper to determine if they have admin rights.

            if (!PrincipalInfo.HasAdminAccess)
            {
                // The admin check comes before any control is set up, so users without admin
                // access get no part of the form.
                throw new AccessDeniedException();
            }

            

            // The display text comes from localization, while the value is the enum name that is
            // saved as "SelectedScriptOption".
            rbScriptOption.Items.Add(new System.Web.UI.WebControls.ListItem(LocalizationService.Current.GetString("/episerver/silverpop/admin/notrackingscripts"), ScriptOption.NoScripts.ToString()));
            rbScriptOption.Items.Add(new System.Web.UI.WebControls.ListItem(LocalizationService.Current.GetString("/episerver/silverpop/admin/defaulttrackingscripts"), ScriptOption.DefaultScripts.ToString()));
            rbScriptOption.Items.Add(new System.Web.UI.WebControls.ListItem(LocalizationService.Current.GetString("/episerver/silverpop/admin/custometrackingscripts"), ScriptOption.CustomScripts.ToString()));

            // Adding an onclick event to the radiobutton
            rbScriptOption.Attributes.Add("OnClick", "OnClick_ScriptOptionChanged('" + rbScriptOption.ClientID + "','" + txtDefaultTracking.ClientID + "','" + txtCustomTracking.ClientID + "','" + pErrorMessage.ClientID + "');");

            // keeping the default textbox readonly
            txtDefaultTracking.ReadOnly = true;

            // allowing the customtracking textbox to enter the script by the user.
            txtCustomTracking.ReadOnly = false;
            
            
            // Load the settings control
            base.OnInit(e);
        }


        
        #endregion

        #region Protected Functions

        /// <summary>
        /// Saves the current and updates credential.
        /// </summary>
       
        protected void SaveClick(object sender, EventArgs e)
        {
            // hide the error and notification messages 
            pErrorMessage.Visible = false;
            // Both message panels are hidden first, so a message from an earlier attempt does not
            // stay visible after this one.
            pStatusMessage.Visible = false;

            // check if the input fields are valid 
            if (HasValidFields())
            {
                var manager = ServiceLocator.Current.GetInstance<MarketingConnectorManager>();

                // A new dictionary is built on every save, so the stored record holds only the
                // keys added below, and old keys that are not added again are dropped.
                currentCredentials = new ConnectorCredentials
                {
                    ConnectorId = Connector.Id,
                    ConnectorInstanceId = Connector.InstanceId,
                    ConnectorName = uxConnectorName.Text,
                    CredentialFields = new Dictionary<string, object>()
                };

                // Add the response from the current configuration into the API. 
                currentCredentials.CredentialFields.Add("EngagePodNumber", ddlEngagePodNumber.SelectedValue);
                // These key names must match the ones SetData and GetDefaultScripts read back.
                currentCredentials.CredentialFields.Add("RefreshToken", txtoAuthRefreshToken.Text);
                currentCredentials.CredentialFields.Add("ClientId", txtClientId.Text);
                currentCredentials.CredentialFields.Add("ClientSecret", txtClientSecret.Text);
                // Stored as a bool; SetData reads it back through bool.Parse(ToString()), which
                // accepts both a bool and the string "True" or "False".
                currentCredentials.CredentialFields.Add("IncludeAllLists", chkIncludeAllLists.Checked);
                // Trimmed before storing, so surrounding spaces never reach the saved folder id.
                currentCredentials.CredentialFields.Add("DatabaseFolderId", txtDatabaseFolderId.Text.Trim());

                // Checking for the selected script option 
                currentCredentials.CredentialFields.Add("SelectedScriptOption", rbScriptOption.SelectedValue);
                // "TrackingScript" is added only for the default or custom option. With NoScripts
                // the key is absent, so on the next load SetData puts "" into the custom box.
                if (ScriptOption.DefaultScripts.ToString().Equals(rbScriptOption.SelectedValue))
                {
                    currentCredentials.CredentialFields.Add("TrackingScript", txtDefaultTracking.Text);
                }
                else if (ScriptOption.CustomScripts.ToString().Equals(rbScriptOption.SelectedValue))
                {
                    currentCredentials.CredentialFields.Add("TrackingScript", txtCustomTracking.Text);
                }

                // Exceptions from the credential test, the save or the reload all end in the catch
                // below. The catch shows the localized error followed directly by the exception
                // message.
                try
                {
                    // test the credentials before saving
                    if ((Connector as SilverpopConnector).TestCredentials(currentCredentials))
                    {
                        // Saving happens only when TestCredentials returns true; if it returns
                        // false nothing is stored and the else branch shows the error.
                        manager.SaveConnectorCredentials(currentCredentials);

                        // run a select to get the current instance id.
                        currentCredentials = manager.GetConnectorCredentials(currentCredentials.ConnectorId.ToString(), currentCredentials.ConnectorInstanceId.ToString());

                        // reset the error div to default style
                        pErrorMessage.Visible = false;
                        // Clearing the inline display style restores the panel's default styling.
                        pErrorMessage.Style["display"] = "";

                        // show the status box and set the text.
                        pStatusMessage.Visible = true;
                        pStatusMessage.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/savesuccessfully");
                        pStatusMessage.Style["display"] = "block";

                        // The heading is updated to the name just saved, because this request does
                        // not run SetData's first-load branch.
                        controlDescription.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/controldescription") + " " + uxConnectorName.Text;

                        //Set event args
                        base.SaveClick();
                    }
                    else
                    {
                        // Reached when the test returns false rather than throwing, so no
                        // exception text is added to the message.
                        pErrorMessage.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/error_saving_config");
                        pErrorMessage.Visible = true;
                        pErrorMessage.Style["display"] = "block";
                    }
                }
                catch (Exception ex)
                {
                    // set the error massage 
                    var adminSettingsErrorMessage = LocalizationService.Current.GetString("/episerver/silverpop/admin/error_saving_config");
                    pErrorMessage.InnerText = adminSettingsErrorMessage + ex.Message;
                    pErrorMessage.Visible = true;
                    pErrorMessage.Style["display"] = "block";

                    pStatusMessage.Visible = false;
                    pStatusMessage.Style["display"] = "";
                }
                // Getting the default tracking scripts 
                txtDefaultTracking.Text = GetDefaultScripts();
            }
        }

        /// <summary>
        /// Enables/disables all the input fields of the form.
        /// </summary>
        /// <param name="enabled">If form is enabled.</param>
        public override void EnableForm(bool enabled)
        {
            // Toggles every input the form saves, plus the two tracking textboxes, using one flag.
            ddlEngagePodNumber.Enabled = enabled;
            txtoAuthRefreshToken.Enabled = enabled;
            txtClientId.Enabled = enabled;
            txtClientSecret.Enabled = enabled;
            chkIncludeAllLists.Enabled = enabled;
            txtDatabaseFolderId.Enabled = enabled;
            rbScriptOption.Enabled = enabled;
            uxConnectorName.Enabled = enabled;
            txtDefaultTracking.Enabled = enabled;
            txtCustomTracking.Enabled = enabled;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Sets the data for the controls.
        /// </summary>
        /// <param name="connector">The connector.</param>
        private void SetData(SilverpopConnector connector)
        {
            // The manager is resolved on each call, not cached on the control.
            var manager = ServiceLocator.Current.GetInstance<MarketingConnectorManager>();

            // Load stored credentials
            if (connector.InstanceId != Guid.Empty)
            {
                // Credentials are read only when the connector has an instance id. Otherwise
                // currentCredentials keeps its value, which is null on a fresh request or whatever
                // SaveClick set earlier in the same request.
                currentCredentials = manager.GetConnectorCredentials(connector.Id.ToString(), connector.InstanceId.ToString());
            }

            // A null value means no stored record was found, and the else branch sets the control
            // up as a new connector.
            if (currentCredentials != null)
            {
                // determine if failed validation forced a post back
                if (IsPostBack)
                {
                    // On postback the typed name is kept unless it is empty or equal to the stored
                    // name. For example, a name field cleared before a failed save is refilled
                    // with connector.Name.
                    if (string.IsNullOrEmpty(uxConnectorName.Text) || uxConnectorName.Text == connector.Name)
                    {
                        uxConnectorName.Text = connector.Name;
                    }

                    if (!string.IsNullOrEmpty(uxConnectorName.Text))
                    {
                        controlDescription.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/controldescription") + " " + uxConnectorName.Text;
                    }
                    else
                    {
                        controlDescription.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/controldescription") + " " + connector.Name;
                    }
                }
                else
                {
                    // Stored values are loaded only on the first request, so postbacks keep
                    // whatever the user typed. Missing keys give "", and non-string values give
                    // null because of the as cast.
                    uxConnectorName.Text = currentCredentials.ConnectorName;
                    controlDescription.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/controldescription") + " " + connector.Name;

                    ddlEngagePodNumber.SelectedValue = currentCredentials.CredentialFields.ContainsKey("EngagePodNumber") ? currentCredentials.CredentialFields["EngagePodNumber"] as string : "";
                    txtoAuthRefreshToken.Text = currentCredentials.CredentialFields.ContainsKey("RefreshToken") ? currentCredentials.CredentialFields["RefreshToken"] as string : "";
                    txtClientId.Text = currentCredentials.CredentialFields.ContainsKey("ClientId") ? currentCredentials.CredentialFields["ClientId"] as string : "";
                    txtClientSecret.Text = currentCredentials.CredentialFields.ContainsKey("ClientSecret") ? currentCredentials.CredentialFields["ClientSecret"] as string : "";
                    // The custom box gets the stored script for whichever option was saved, so a
                    // saved default script also lands in this hidden box.
                    txtCustomTracking.Text = currentCredentials.CredentialFields.ContainsKey("TrackingScript") ? currentCredentials.CredentialFields["TrackingScript"] as string : "";

                    // Setting the previously selected radio button option after reopening the connector 

                    var selectedScriptOption = currentCredentials.CredentialFields.ContainsKey("SelectedScriptOption")
                        ? currentCredentials.CredentialFields["SelectedScriptOption"]
                        : ScriptOption.NoScripts;
                    // The same name conversion as in OnPreRender; it selects the saved radio
                    // option when the page is reopened.
                    rbScriptOption.SelectedValue = selectedScriptOption.ToString();

                    // There is no NoScripts branch here. OnPreRender makes the style choice again
                    // right after SetData returns, so these styles are overwritten there.
                    if (ScriptOption.DefaultScripts.ToString().Equals(selectedScriptOption.ToString()))
                    {
                        txtDefaultTracking.Attributes["style"] = "display:block";
                        txtCustomTracking.Attributes["style"] = "display: none";
                    }
                    else if (ScriptOption.CustomScripts.ToString().Equals(selectedScriptOption.ToString()))
                    {
                        txtDefaultTracking.Attributes["style"] = "display: none";
                        txtCustomTracking.Attributes["style"] = "display:block";
                    }

                    // Getting the default tracking scripts 
                    txtDefaultTracking.Text = GetDefaultScripts();
                }

                Object databaseFolderId = null;
                // Read only on first load so that a posted folder id is not replaced. TryGetValue
                // leaves the textbox untouched when the key is absent.
                if (!IsPostBack && currentCredentials.CredentialFields.TryGetValue("DatabaseFolderId", out databaseFolderId))
                {
                    txtDatabaseFolderId.Text = databaseFolderId.ToString();
                }

                Object includeallLists = null;
                if (!IsPostBack && currentCredentials.CredentialFields.TryGetValue("IncludeAllLists", out includeallLists))
                {
                    // A stored value that does not parse as a boolean throws a FormatException
                    // here, which the catch around SetData in OnPreRender absorbs.
                    chkIncludeAllLists.Checked = bool.Parse(includeallLists.ToString());
                }
                else if (!IsPostBack)
                {
                    // Older records without the key default to including all lists.
                    chkIncludeAllLists.Checked = true;
                }
            }
            else
            {
                // With no stored credentials the box is checked on every request, postbacks
                // included.
                chkIncludeAllLists.Checked = true;   //setting this to true by default.
                controlDescription.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/controldescription") + " New Connector";
            }

            // The labels are set on every request because their text is not taken from the markup.
            lblDatabaseFolderId.Text = LocalizationService.Current.GetString("/episerver/silverpop/admin/databasefolderid");
            lblIncludeAllLists.Text = LocalizationService.Current.GetString("/episerver/silverpop/admin/includealllists");
        }

        /// <summary>
        /// Gets the default tracking scripts from the api.
        /// </summary>
        /// <returns>The default tracking scripts.</returns>
        public string GetDefaultScripts()
        {
            // This local variable hides the currentCredentials field, so fetching scripts never
            // changes the record that SaveClick or SetData holds.
            var currentCredentials = new ConnectorCredentials
            {
                CredentialFields = new Dictionary<string, object>()
            };

            // Add the response from the current configuration into the API. 
            currentCredentials.CredentialFields.Add("EngagePodNumber", ddlEngagePodNumber.SelectedValue);
            // Only the pod number, refresh token and client id and secret are passed, which is the
            // data the connector needs to call the API.
            currentCredentials.CredentialFields.Add("RefreshToken", txtoAuthRefreshToken.Text);
            currentCredentials.CredentialFields.Add("ClientId", txtClientId.Text);
            currentCredentials.CredentialFields.Add("ClientSecret", txtClientSecret.Text);


            var defautScripts = "";
            try
            {
                // A short-lived connector built from the unsaved form values, so default scripts
                // can be fetched before the settings are saved.
                var silverpopConnector = new SilverpopConnector(currentCredentials, ServiceLocator.Current.GetInstance<ICacheHelper>());
                // Any failure, such as bad credentials or no network, is swallowed, and the method
                // returns "".
                defautScripts = silverpopConnector.GetDefaultWebTrackingCode();
            }
            catch (Exception)
            {
                // can't get the default scripts
            }

            return defautScripts;
        }

        /// <summary>
        /// Determines whether the required fields contain valid values.
        /// </summary>
        /// <returns>true if input fields are valid, else false</returns>
        private bool HasValidFields()
        {
            // The flag gathers the result of every check, and no check returns early, so all the
            // required markers are updated in one pass.
            bool isValid = true;

            string requiredString = LocalizationService.Current.GetString("/episerver/marketing/connectors/common/required");

            // check if scriptOption is custom and textbox is empty
            if (rbScriptOption.SelectedValue == ScriptOption.CustomScripts.ToString() && String.IsNullOrEmpty(txtCustomTracking.Text))
            {
                // IsNullOrEmpty is used here, so a custom script of only spaces passes this check.
                pErrorMessage.InnerText = LocalizationService.Current.GetString("/episerver/silverpop/admin/trackingcoderequirederrormessage");
                pErrorMessage.Visible = true;
                pErrorMessage.Style["display"] = "block";

                pStatusMessage.Visible = false;
                pStatusMessage.Style["display"] = "";
                isValid = false;
            }

            // check required fields
            string requiredFormatted = "* " + requiredString;
            // The markers are reset to "*" on each call, so errors from an earlier attempt clear
            // once the field is filled.
            uxConnectorNameRequired.Text = "*";
            uxRefreshTokenRequired.Text = "*";
            uxClientIdRequired.Text = "*";
            uxClientSecretRequired.Text = "*";
            // check for connector name existence, and add error and highlight if not provided
            if (string.IsNullOrEmpty(uxConnectorName.Text.Trim()))
            {
                // Marks the field and fails validation while the other checks still run.
                uxConnectorNameRequired.Text = requiredFormatted;
                isValid = false;
            } 
            // check for oauth token existence, and add error and highlight if not provided
            if (String.IsNullOrWhiteSpace(txtoAuthRefreshToken.Text.Trim()))
            {
                uxRefreshTokenRequired.Text = requiredFormatted;
                isValid = false;
            }
            // check for client Id existence, and add error and highlight if not provided
            if (String.IsNullOrWhiteSpace(txtClientId.Text.Trim()))
            {
                uxClientIdRequired.Text = requiredFormatted;
                isValid = false;
            }
            // check for client secret existence, and add error and highlight if not provided
            if (String.IsNullOrWhiteSpace(txtClientSecret.Text.Trim()))
            {
                uxClientSecretRequired.Text = requiredFormatted;
                isValid = false;
            }

            // error val set by connector save validation, if not valid
            string errVal = null;

            // This base-class check can set isValid to false through ref; when it fails, its
            // message replaces the name marker, including any "* required" text set above.
            if (!IsConnectorNameValid(uxConnectorName.Text, ref isValid, out errVal))
            {
                uxConnectorNameRequired.Text = errVal;
            }
            // True only if every check above passed; SaveClick does nothing more when this is
            // false.
            return isValid;
        }

        #endregion

    }
}
