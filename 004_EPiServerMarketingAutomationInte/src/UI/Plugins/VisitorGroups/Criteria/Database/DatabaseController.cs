/*
 * Serves JSON options for the database criterion: one action lists the active provider's
 * databases, and the other lists one database's columns. Both return null when there is no current
 * working context or active provider. Both wrap their options in an object whose Key and Value
 * strings match the property names of each key/value option pair.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Database
{
    /// <summary>
    /// Controller for Database criterion
    /// </summary>
    [Authorize(Roles = "CmsAdmins, VisitorGroupAdmins")]
    public class DatabaseController : Controller
    {
        /// <summary>
        /// Gets the database records as JSON.
        /// </summary>
        /// <returns></returns>
        public JsonResult GetDatabaseRecords()
        {
            JsonResult jsonResult = null;

            if (WorkingContext.Current == null || WorkingContext.Current.ActiveProvider == null)
            {
                return jsonResult;
            }

            var databaseList = WorkingContext.Current.ActiveProvider.Services.ListService.GetDatabases();

            if (databaseList != null)
            {
                // Keeps databases that carry no feature support information, or whose support
                // allows visitor groups. A null FeatureSupport counts as supported.
                databaseList = databaseList.Where(i => i.FeatureSupport == null || (i.FeatureSupport != null && i.FeatureSupport.IsSupportedInVisitorGroups));
                // Options are sorted by Name, labelled "Name (Id)" and valued by the Id. AllowGet
                // lets a GET request receive the JSON.
                jsonResult = Json(new
                {
                    Key = "Key",
                    Value = "Value",
                    Options =
                        from n in databaseList.OrderBy(n => n.Name)
                        select
                            new KeyValuePair<string, string>(string.Format("{0} ({1})", n.Name, n.Id.ToString()), n.Id.ToString()),
                }, JsonRequestBehavior.AllowGet);
            }

            return jsonResult;
        }

        /// <summary>
        /// Gets the database column records as JSON.
        /// </summary>
        /// <returns></returns>
        public JsonResult GetDatabaseColumnRecords(string databaseId)
        {
            JsonResult jsonResult = null;

            if (WorkingContext.Current == null || WorkingContext.Current.ActiveProvider == null)
            {
                return jsonResult;
            }

            // With no id given, -1 is passed to the list service. A non-numeric id makes int.Parse
            // throw.
            int id = -1;

            if (!string.IsNullOrWhiteSpace(databaseId))
            {
                id = int.Parse(databaseId);
            }

            var dbColumnRecords = WorkingContext.Current.ActiveProvider.Services.ListService.GetListColumnRecords(id).OrderBy(c => c.Value).ToList();

            // The "Any" option with value "*" is inserted after sorting, so it always stays first.
            dbColumnRecords.Insert(0, new KeyValuePair<string, string>("Any", "*"));

            jsonResult = Json(new
            {
                Key = "Key",
                Value = "Value",
                Options = dbColumnRecords
            }, JsonRequestBehavior.AllowGet);

            return jsonResult;
        }
    }
}
