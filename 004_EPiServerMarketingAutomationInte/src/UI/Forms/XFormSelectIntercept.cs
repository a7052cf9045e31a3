/*
 * Makes sure each marketing automation database has its own XForm folder, and keeps those folders
 * from being renamed or deleted in the XForm selection page. Setup attaches two handlers to the
 * page. On first load, the Init handler creates a folder for each database that has no matching
 * folder. The folder name is the prefix, the database id in brackets and a cleaned-up database
 * name. On every request, the PreRender handler adds the prefix to the page heading on first load
 * and turns off the rename and delete buttons when a database folder is selected.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.ServiceLocation;
using EPiServer.Shell;
using EPiServer.UI.Edit;
using EPiServer.UI.WebControls;
using EPiServer.Web.WebControls;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using EPiServer.XForms;
using DW = EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.UI.Forms
{
    public class XFormSelectIntercept
    {
        private static readonly WorkingContext _workingContext = ServiceLocator.Current.GetInstance<WorkingContext>();
        /// <summary>
        /// The selected folder's value is compared with this form of the prefix, which has a
        /// leading slash.
        /// </summary>
        private static readonly string _formFolderValuePrefix = string.Format("/{0}", Constants.FormFolderNamePrefix);

        internal static void Setup(XFormSelectPage xformSelectPage)
        {
            xformSelectPage.Init += XFormSelectPage_Init;
            xformSelectPage.PreRender += XFormSelectPage_PreRender;
        }

        public static void XFormSelectPage_PreRender(object sender, EventArgs e)
        {
            var xformSelectPage = ((XFormSelectPage)sender);
            var xformSelect = xformSelectPage.FindControl<XFormSelect>("XFormSelect");

            if (!xformSelectPage.IsPostBack)
            {
                var translateControl = xformSelect.FindControl<Translate>("Translate1");
                translateControl.Text = string.Format("{0} / {1}", EPiServer.Framework.Localization.LocalizationService.Current.GetString(translateControl.Text), Constants.FormFolderNamePrefix);
            }

            var formFolders = xformSelect.FindControl<ListBox>("FormFolders");
            var renameFolder = xformSelect.FindControl<ToolButton>("RenameFolderButton");
            var deleteFolder = xformSelect.FindControl<ToolButton>("DeleteFolderButton");

            // With nothing selected, the value is empty and the buttons keep their normal state.
            var isDbXForm = formFolders.SelectedValue.StartsWith(_formFolderValuePrefix);
            if (isDbXForm)
            {
                renameFolder.Enabled = false;
                deleteFolder.Enabled = false;
            }
        }

        public static void XFormSelectPage_Init(object sender, EventArgs e)
        {
            if (!((XFormSelectPage)sender).IsPostBack)
            {
                var provider = _workingContext.ActiveProvider;

                var formFolders = XFormFolder.GetFolders().Select(folder => folder.Name);

                var databases = provider.Services.ListService.GetDatabases();

                // If the provider returns null, no folders are created.
                if (databases != null)
                {
                    foreach (var item in databases)
                    {
                        // Only the prefix and id are compared, so a database whose name changes
                        // does not get a second folder. Id 7 does not match a folder for id 70,
                        // because "]" differs from "0".
                        if (formFolders.Where(folder => folder.StartsWith(string.Format("{0} [{1}]", Constants.FormFolderNamePrefix, item.Id))).FirstOrDefault() == null)
                        {
                            // Each character that is not an ASCII letter, digit, space or hyphen
                            // becomes a hyphen, so "Leads & Co." becomes "Leads - Co-".
                            var rgx = new Regex("[^a-zA-Z0-9 -]");
                            var name = rgx.Replace(item.Name, "-");
                            XFormFolder.Create(string.Format("{0} [{1}] {2}", Constants.FormFolderNamePrefix, item.Id, name));
                        }
                    }
                }
            }
        }
    }
}
