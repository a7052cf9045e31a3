/*
 * Fills the scoring model drop-down with the active provider's scoring models, showing each
 * model's name and storing its id as text.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.Personalization.VisitorGroups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring
{
    public class ScoringSelectionFactory : ISelectionFactory
    {
        public IEnumerable<SelectListItem> GetSelectListItems(Type property)
        {

            // When WorkingContext.Current is null this throws. GetAllScoringModels runs at once,
            // while the items are built as the list is enumerated.
            return WorkingContext.Current.ActiveProvider.Services.ScoringService.GetAllScoringModels().Select(i => new SelectListItem
            {
                Text = i.Name,
                Value = i.Id.ToString()
            });
        }
    }
}
