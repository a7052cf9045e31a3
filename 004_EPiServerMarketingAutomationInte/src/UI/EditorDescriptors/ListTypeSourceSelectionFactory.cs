using EPiServer.Shell.ObjectEditing;
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.UI.EditorDescriptors
{
    /// <summary>
    /// A selection factory for PowerCampaign list types.
    /// </summary>
    public class ListTypeSourceSelectionFactory : ISelectionFactory
    {
        /// <summary>
        /// Gets the selections.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <returns></returns>
        public IEnumerable<ISelectItem> GetSelections(ExtendedMetadata metadata)
        {            
            return null;
        }
    }
}
