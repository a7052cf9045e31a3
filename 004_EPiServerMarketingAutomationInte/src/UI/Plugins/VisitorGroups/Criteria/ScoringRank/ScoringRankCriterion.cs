using System;
using System.Linq;
using System.Security.Principal;
using System.Web;

using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.Personalization.VisitorGroups;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.ScoringRank
{
    /// <summary>
    /// Scoring Ranks criterion for visitor groups.
    /// </summary>
    [VisitorGroupCriterionAttribute(
        LanguagePath = "/episerver/mai/visitorgroups/criteria/scoringrank",
        ScriptUrl = "ClientResources/ScoringRank/ScoringRank.js")]
    public class ScoringRankCriterion : MAICriterionBase<ScoringRankModel>
    {
        /// <summary>
        /// Determines whether the visitor group criterion matches the principal and the http context.
        /// </summary>
        /// <param name="principal">The current principal.</param>
        /// <param name="httpContext">The current http context.</param>
        /// <returns></returns>
        public override bool IsMatch(IPrincipal principal, HttpContextBase httpContext)
        {
            if (this.ActiveProvider == null)
            {
                return false;
            }

            var isMatch = false;

            int modelId = 0;
            if (this.Model != null)
            {
                modelId = int.Parse(this.Model.Model);
            }

            if (modelId <= 0)
            {
                return false;
            }

            Profile profile = this.ActiveProvider.Services.ProfileService.GetCurrentProfile();

            if (profile == null)
            {
                return false;
            }
            
            var profileScoringModelValues = this.ActiveProvider.Services.ScoringService.GetScoringForProfile(profile, modelId);

            var firstItem = profileScoringModelValues.FirstOrDefault();

            if (firstItem != null)
            {
                isMatch = firstItem.Rank == this.Model.Rank;
            }

            return isMatch;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available for the creation of the criteria.
        /// </summary>
        public override bool AvailableForCreation
        {
            get
            {
                try
                {
                    this.ActiveProvider.Services.ScoringService.GetScoringRank(null);
                }
                catch (Exception ex) when (ex is NotImplementedException || ex is NotSupportedException)
                {
                    // not implimented in the provider so the criterion is not available
                    return false;
                }
                catch (Exception)
                {
                    // an error occurred so this should be available and the error should be handled in the match
                }
                
                return base.AvailableForCreation;
            }
        }
    }
}
