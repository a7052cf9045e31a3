/*
 * Serves JSON for the scoring rank criterion in two modes chosen by scoringModelId. A null or
 * empty id returns all scoring models sorted by name, labelled by Name and valued by Id. Any other
 * id returns whatever ranks the scoring service gives for that model. Both results use the same
 * Key/Value wrapper, and null is returned when there is no working context or active provider.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.ScoringRank
{
    /// <summary>
    /// Controller for Scoring Rank criterion
    /// </summary>
    [Authorize(Roles = "CmsAdmins, VisitorGroupAdmins")]
    public class ScoringRankController : Controller
    {
        /// <summary>
        /// Gets the scoring models as JSON.
        /// </summary>
        /// <returns></returns>
        public JsonResult GetScoringModels(string scoringModelId)
        {
            JsonResult jsonResult = null;

            if (WorkingContext.Current == null || WorkingContext.Current.ActiveProvider == null)
            {
                return jsonResult;
            }

            var scoringService = WorkingContext.Current.ActiveProvider.Services.ScoringService;
            if (string.IsNullOrEmpty(scoringModelId))
            {
                var scoringModels = scoringService.GetAllScoringModels();
                jsonResult = Json(new
                {
                    Key = "Key",
                    Value = "Value",
                    Options =
                        from n in scoringModels.OrderBy(n => n.Name)
                        select
                            new KeyValuePair<string, string>(string.Format("{0}", n.Name), n.Id.ToString()),
                }, JsonRequestBehavior.AllowGet);

                // The early return means the rank lookup below runs only for a non-empty id.
                return jsonResult;
            }
            
            // The id is passed on as a string without parsing, and the service's result becomes
            // Options unchanged.
            jsonResult = Json(new
            {
                Key = "Key",
                Value = "Value",
                Options = scoringService.GetScoringRank(scoringModelId),
            }, JsonRequestBehavior.AllowGet);
            
            return jsonResult;
        }
    }
}
