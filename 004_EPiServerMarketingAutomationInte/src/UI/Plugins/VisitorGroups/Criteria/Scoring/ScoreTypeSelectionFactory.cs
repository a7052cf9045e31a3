using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.Personalization.VisitorGroups;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring
{
    /// <summary>
    /// A selection factory for Score types <see cref="EPiServer.MarketingAutomationIntegration.Services.IScoringService.GetAllScoringTypes()" />.
    /// </summary>
    public class ScoreTypeSelectionFactory : ISelectionFactory
    { 
        /// <summary>
        /// Gets the select list items.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public IEnumerable<SelectListItem> GetSelectListItems(System.Type property)
        {
            return WorkingContext.Current.ActiveProvider.Services.ScoringService.GetAllScoringTypes().Select(i => new SelectListItem { Text = i.Value, Value = i.Key });
        }
    }
}
