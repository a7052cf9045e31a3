/*
 * Settings of a scoring criterion, edited in the visitor group UI: the scoring model id and score
 * type as strings, a comparison condition and a threshold score. The class is persisted in the
 * Dynamic Data Store and remapped when its shape changes.
 */
using EPiServer.Data.Dynamic;
using EPiServer.Personalization.VisitorGroups;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring
{
    [EPiServerDataStore(AutomaticallyRemapStore = true)]
    public class ScoringModel : CriterionModelBase
    {
        /// <summary>
        /// Options come from ScoringSelectionFactory, so Model holds a model id as text, which
        /// ScoringCriterion parses as an integer.
        /// </summary>
        [DojoWidget(AdditionalOptions = "{ selectOnClick: true }", SelectionFactoryType = typeof(ScoringSelectionFactory))]
        [Required]
        public string Model
        {
            get;
            set;
        }

        [DojoWidget(AdditionalOptions = "{ selectOnClick: true }", SelectionFactoryType = typeof(ScoreTypeSelectionFactory))]
        [Required]
        [DisplayName("Score Type")]
        public string ScoreModelType
        {
            get;
            set;
        }

        [DojoWidget(AdditionalOptions = "{ selectOnClick: true }", SelectionFactoryType = typeof(EPiServer.Web.Mvc.VisitorGroups.EnumSelectionFactory))]
        [DisplayName("Compare Condition")]
        public CompareCondition Condition
        {
            get;
            set;
        }

        /// <summary>
        /// Range limits only what editors can enter; the provider's scores are compared with it as
        /// plain integers.
        /// </summary>
        [Range(0, 999)]
        public int Score
        {
            get;
            set;
        }

        /// <summary>
        /// A shallow copy is enough for the properties declared here, since each is a string, enum
        /// or int.
        /// </summary>
        public override ICriterionModel Copy()
        {
            return ShallowCopy();
        }
    }
}
