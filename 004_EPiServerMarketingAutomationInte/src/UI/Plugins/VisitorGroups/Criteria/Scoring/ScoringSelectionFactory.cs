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

            return WorkingContext.Current.ActiveProvider.Services.ScoringService.GetAllScoringModels().Select(i => new SelectListItem
            {
                Text = i.Name,
                Value = i.Id.ToString()
            });
        }
    }

    public class ScoreTypeSelectionFactory : ISelectionFactory
    {
        public IEnumerable<SelectListItem> GetSelectListItems(Type property)
        {
            var scoreTypes = new List<SelectListItem>();

            //do scores only if scores framework is available
            if (WorkingContext.Current.ActiveProvider.Services.ScoringService.IsScoringFeatureImplemented())
            {
                scoreTypes = new[]
            {
                new { Text = ScoreTypes.Total, Value = ScoreTypes.Total },
                new { Text = ScoreTypes.Category, Value = ScoreTypes.Category },
                new { Text = ScoreTypes.Behaviour, Value = ScoreTypes.Behaviour },
                new { Text = ScoreTypes.Context, Value = ScoreTypes.Context },
                new { Text = ScoreTypes.Contextual, Value = ScoreTypes.Contextual },
                new { Text = ScoreTypes.Demographic, Value = ScoreTypes.Demographic },
                new { Text = ScoreTypes.Explicit, Value = ScoreTypes.Explicit },
                new { Text = ScoreTypes.Profiling, Value = ScoreTypes.Profiling }
            }.Select(scoreType => new SelectListItem
                {
                    Text = scoreType.Text,
                    Value = scoreType.Value
                }).ToList();

            }

            return scoreTypes;
        }
    }
}
