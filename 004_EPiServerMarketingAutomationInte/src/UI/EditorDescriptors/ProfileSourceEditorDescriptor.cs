using EPiServer.Shell.ObjectEditing;
using EPiServer.Shell.ObjectEditing.EditorDescriptors;
using System;
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.UI.EditorDescriptors
{
    /// <summary>
    /// The editor of a profile source property (UI hint "MAProfileSource"): the active provider's databases and lists.
    /// </summary>
    [EditorDescriptorRegistration(TargetType = typeof(string), UIHint = "MAProfileSource")]
    public class ProfileSourceEditorDescriptor : EditorDescriptor
    {
        public override void ModifyMetadata(ExtendedMetadata metadata, IEnumerable<Attribute> attributes)
        {
            SelectionFactoryType = typeof(ProfileSourceSelectionFactory);
            ClientEditingClass = "epi-cms/contentediting/editors/SelectionEditor";
            base.ModifyMetadata(metadata, attributes);
        }
    }
}
