using EPiServer.Data.Dynamic;
using EPiServer.Personalization.VisitorGroups;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.ScoringRank
{
    /// <summary>
    /// The model for Scoring Rank criterion
    /// </summary>
    [EPiServerDataStore(AutomaticallyRemapStore = true)]
    public class ScoringRankModel : CriterionModelBase
    {
        /// <summary>
        /// Gets or sets the scoring model identifier.
        /// </summary>
        /// <value>
        /// The scoring model identifier.
        /// </value>
        [DojoWidget(WidgetType = "dijit.form.FilteringSelect", AdditionalOptions = "{ selectOnClick: true }")]
        [System.ComponentModel.DataAnnotations.Required]
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the rank.
        /// </summary>
        /// <value>
        /// The rank.
        /// </value>
        [DojoWidget(WidgetType = "dijit.form.FilteringSelect", AdditionalOptions = "{ selectOnClick: true }")]
        [System.ComponentModel.DataAnnotations.Required]
        public string Rank { get; set; }

        /// <summary>
        /// Makes a copy of the value.
        /// </summary>
        /// <returns></returns>
        public override ICriterionModel Copy()
        {
            return ShallowCopy();
        }
    }
}
