using EPiServer.Shell.ObjectEditing;

namespace EPiServer.MarketingAutomationIntegration.UI.EditorDescriptors
{
    /// <summary>
    /// Maintains constants for Power Campaign list type
    /// </summary>
    public class ListTypeSource : ISelectItem
    {
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public object Value { get; private set; } 
        public string Name { get; set; }
    }
}
