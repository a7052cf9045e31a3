using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.Web.Mvc.VisitorGroups;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Program
{
    /// <summary>
    /// A model for the Program criterion.
    /// </summary>
    public class ProgramModel : CriterionModelBase
    {
        /// <summary>
        /// Gets or sets the program unique identifier.
        /// </summary>
        /// <value>
        /// The program identifier.
        /// </value>
        [DojoWidget(SelectionFactoryType = typeof(ProgramSelectionFactory), AdditionalOptions = "{ selectOnClick: true }")]
        [System.ComponentModel.DataAnnotations.Required]
        public string Program { get; set; }

        /// <summary>
        /// Makes a copy of the value.
        /// </summary>
        /// <returns></returns>
        public override ICriterionModel Copy()
        {
            return ShallowCopy();
        }
    }

    /// <summary>
    /// A selection factory for Powercampaign programs.
    /// </summary>
    public class ProgramSelectionFactory : ISelectionFactory
    {
        /// <summary>
        /// Gets the select list items.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public IEnumerable<SelectListItem> GetSelectListItems(System.Type property)
        {
            var programsList = WorkingContext.Current.ActiveProvider.Services.ProgramService.GetProgramsByStatus(ProgramStatus.Active);

            if (programsList == null || !programsList.Any())
            {
                return new List<SelectListItem> { new SelectListItem() };
            }

            return programsList.Select(p => new SelectListItem { Text = p.Name, Value = p.Id.ToString() });
        }
    }
}
