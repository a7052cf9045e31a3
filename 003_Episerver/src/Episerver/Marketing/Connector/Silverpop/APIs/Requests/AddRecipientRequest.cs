/*
 * Describes the XML body for adding a recipient, extending the shared recipient request with an
 * update-if-found switch, a creation source, and the sync fields. A contact ID is written only
 * when it is nonzero. The class can also build a shallow copy whose column names have underscores
 * turned into spaces, except names found in the base class's list of underscore-bearing columns.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using Episerver.Marketing.Connector.Silverpop.Enums;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("AddRecipient")]
    public class AddRecipientRequest : RecipientBaseRequest
    {
        [XmlElement("UPDATE_IF_FOUND")]
        public bool UpdateIfFound { get; set; }

        /// <summary>
        /// XmlSerializer uses this by naming convention to drop the base class's RecipientID when
        /// it is 0; negative IDs are still written.
        /// </summary>
        public bool ShouldSerializeRecipientID() { return RecipientID != 0; }

        /// <summary>
        /// See <see cref="Episerver.Marketing.Connector.Silverpop.Enums.CreationSource"/>
        /// </summary>
        [XmlElement("CREATED_FROM")]
        public int CreatedFromInt
        {
            get { return (int)CreatedFrom; }
            set { CreatedFrom = (CreationSource)value; }
        }
        [XmlIgnore]
        public CreationSource CreatedFrom { get; set; }

        [XmlArray("SYNC_FIELDS", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("SYNC_FIELD", typeof(Column), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> SyncFields
        {
            // Built on first read, so the getter never returns null and callers can add fields at
            // once; a null set here becomes an empty list on the next read.
            get
            {
                if (syncfields == null)
                    syncfields = new List<Column>();
                return syncfields;
            }
            set
            {
                syncfields = value;
            }
        }

        List<Column> syncfields;
        List<Column> GetSanitizedColumns()
        {
            var newList = new List<Column>(Columns);
            //CheckStyle: ignore for next 4 lines
            newList.ForEach(s =>
            {
                // The check is a case-insensitive substring search of
                // EngageColumnsWithUnderScores: a name found there keeps its underscores, others
                // change, e.g. FIRST_NAME not found becomes FIRST NAME.
                s.Name = RecipientBaseRequest.EngageColumnsWithUnderScores.ToUpper().Contains(s.Name.ToUpper()) ? s.Name : s.Name.Replace('_', ' ');
            });
            return newList;
        }

        AddRecipientRequest GetThisSanitized()
        {
            // MemberwiseClone copies fields shallowly, so only Columns is replaced and other
            // reference members such as the sync field list stay shared with this instance.
            var newObj = this.MemberwiseClone() as AddRecipientRequest;
            newObj.Columns = GetSanitizedColumns();
            return newObj;
        }
    }
}
