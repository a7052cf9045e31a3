using EPiServer.Shell.ObjectEditing;

namespace EPiServer.MarketingAutomationIntegration.UI.EditorDescriptors
{
    /// <summary>
    /// A database or list of the provider that profiles can be taken from.
    /// </summary>
    public class ProfileSource : ISelectItem
    {
        public string Text
        {
            get
            {
                return Name;
            }
        }

        public object Value
        {
            get
            {
                return ProfileSourceId;
            }
        }

        public string ProfileSourceId { get; set; }
        public string Name { get; set; }
    }
}
