using EPiServer.Data.Dynamic;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.Web.Mvc.VisitorGroups;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Database
{
    /// <summary>
    /// The model for Database criterion
    /// </summary>
    [EPiServerDataStore(AutomaticallyRemapStore = true)]
    public class DatabaseModel : CriterionModelBase
    {
        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value>
        /// The database.
        /// </value>
        [DojoWidget(WidgetType = "dijit.form.FilteringSelect", AdditionalOptions = "{ selectOnClick: true }")]
        [Required]
        public string Database { get; set; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        [DojoWidget(WidgetType = "dijit.form.FilteringSelect", AdditionalOptions = "{ selectOnClick: true }")]
        [Required]
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets the compare condition.
        /// </summary>
        /// <value>
        /// The compare condition.
        /// </value>
        [DojoWidget(SelectionFactoryType = typeof(EnumSelectionFactory), AdditionalOptions = "{ selectOnClick: true }")]
        [DisplayName("Compare Condition")]
        [Required]
        public DatabaseCompareCondition Condition { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }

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
