/*
 * Gives string properties with the "EngageMessageEncoding" UI hint a drop-down editor in the CMS.
 * The descriptor points the standard SelectionEditor at EngageMessageEncodingSelectionFactory,
 * which supplies eight fixed MailingEncoding values with readable labels.
 */
using Episerver.Marketing.Connector.Silverpop.Enums;
using EPiServer.Shell.ObjectEditing;
using EPiServer.Shell.ObjectEditing.EditorDescriptors;
using System;
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes
{
    /// <summary>
    /// Only string properties carrying this exact UI hint pick up the descriptor; other strings
    /// keep their default editor.
    /// </summary>
    [EditorDescriptorRegistration(TargetType = typeof(string), UIHint = "EngageMessageEncoding")]
    public class MessageEncodingEditorDescriptor : EditorDescriptor
    {
        public override void ModifyMetadata(ExtendedMetadata metadata, IEnumerable<Attribute> attributes)
        {
            // Both properties are set before the base call so that base ModifyMetadata carries
            // them into the metadata used by the client editor.
            SelectionFactoryType = typeof(EngageMessageEncodingSelectionFactory);
            ClientEditingClass = "epi-cms/contentediting/editors/SelectionEditor";
            base.ModifyMetadata(metadata, attributes);
        }
    }

    /// <summary>
    /// Provides a set of possible selections for the a message encoding drop down.
    /// </summary>
    public class EngageMessageEncodingSelectionFactory : ISelectionFactory
    {
        #region  Public functions

        /// <summary>
        /// Creates the selection list.
        /// </summary>
        /// <returns>Returns a collection with a selection list.</returns>
        public virtual IEnumerable<ISelectItem> GetSelections(ExtendedMetadata metadata)
        {
            // A new list is built on each call. Each item pairs a MailingEncoding value, which is
            // what gets stored, with the label editors see. The drop-down shows the items in this
            // order.
            return new List<SelectItem>()
            {
                new SelectItem() { Value = MailingEncoding.WesternEuropean, Text = "Western European (iso-8859-1)" },
                new SelectItem() { Value = MailingEncoding.ChineseSimplified, Text = "Chinese (Simplified)" },
                new SelectItem() { Value = MailingEncoding.ChineseTraditional, Text = "Chinese (Traditional)" },
                new SelectItem() { Value = MailingEncoding.JapaneseEuc, Text = "Japanese (EUC)" },
                new SelectItem() { Value = MailingEncoding.JapaneseShiftJis, Text = "Japanese (Shift-JIS)" },
                new SelectItem() { Value = MailingEncoding.Korean, Text = "Korean" },
                new SelectItem() { Value = MailingEncoding.Unicode, Text = "Unicode (utf8)" },
                new SelectItem() { Value = MailingEncoding.JapaneseJis, Text = "Japanese (JIS)" }
            };
        }

        #endregion
    }
}
