/*
 * Builds the XML body of an AddRecipient call for XmlSerializer. It adds update, creation-source
 * and sync-field elements to the recipient fields inherited from RecipientBaseRequest, and private
 * helpers make a copy with column names rewritten.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The API call AddRecipient allows users to add recipients to the database. There are also options for adding the recipient to a mailing list and setting the Created From value.
    /// </summary>
    [XmlRoot("AddRecipient")]
    public class AddRecipientRequest : RecipientBaseRequest
    {
        #region Properties

        [XmlElement("UPDATE_IF_FOUND")]
        public bool UpdateIfFound { get; set; }

        /// <summary>
        /// XmlSerializer looks this method up by name, so RECIPIENT_ID is written only when the ID
        /// is nonzero.
        /// </summary>
        public bool ShouldSerializeRecipientID()
        {
            return RecipientID != 0;
        }


        /// <summary>
        /// The CreatedFrom enum is serialized as its integer value, and reading the element casts
        /// the number back without a range check.
        /// </summary>
        [XmlElement("CREATED_FROM")]
        public int CreatedFromInt
        {
            get { return (int)CreatedFrom; }
            set { CreatedFrom = (CreationSource)value; }
        }
        [XmlIgnore]
        public CreationSource CreatedFrom { get; set; }


        /// <summary>
        /// The getter creates an empty list on first access, so callers can add to it at once, and
        /// assigning null brings back that lazy creation.
        /// </summary>
        private List<Column> syncfields;
        [XmlArray("SYNC_FIELDS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("SYNC_FIELD", typeof(Column), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> SyncFields
        {
            get
            {
                if (this.syncfields == null)
                {
                    this.syncfields = new List<Column>();
                }

                return this.syncfields;
            }
            set
            {
                this.syncfields = value;
            }
        }

        private List<Column> GetSanitizedColumns()
        {
            var result = new List<Column>(this.Columns);
            result.ForEach(s =>
            {
                // The match is a case-insensitive substring test against the comma-separated list,
                // so Engage_Campaign_ID keeps its underscores while First_Name becomes First Name.
                s.Name = RecipientBaseRequest.EngageColumnsWithUnderScores.ToUpper().Contains(s.Name.ToUpper()) ? s.Name : s.Name.Replace('_', ' ');
            });

            return result;
        }

        private AddRecipientRequest GetThisSanitized()
        {
            // MemberwiseClone copies fields shallowly, and only Columns is then replaced with the
            // renamed list.
            var result = this.MemberwiseClone() as AddRecipientRequest;
            result.Columns = this.GetSanitizedColumns();
            return result;
        }
        #endregion
    }
}
