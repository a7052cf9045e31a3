/*
 * Builds the UpdateRecipient request on top of RecipientBaseRequest, with ShouldSerialize methods
 * that XmlSerializer consults so unset parts stay out of the XML. Sync fields, snooze settings,
 * the recipient id and the visitor key are each written only when they hold a value. A nested
 * settings type carries the snooze flag, a day count and an optional resume date. Two private
 * helpers can produce a copy of the request whose column names have underscores turned into
 * spaces.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("UpdateRecipient")]
    public class UpdateRecipientRequest : RecipientBaseRequest
    {
        [XmlElement("ENCODED_RECIPIENT_ID")]
        public string EncodedRecipientID { get; set; }

        /// <summary>
        /// A RecipientID of 0 counts as not set, so no element is written for it.
        /// </summary>
        public bool ShouldSerializeRecipientID()
        {
            return (RecipientID != 0);
        }

        public bool ShouldSerializeVisitorKey()
        {
            return (VisitorKey != null);
        }

        /// <summary>
        /// Serializes SYNC_FIELDS only when there are any.
        /// </summary>
        /// <returns>bool</returns>
        public bool ShouldSerializeSyncFields()
        {
            // The getter never returns null, so Count is safe here even after SyncFields was
            // assigned null; an empty list means no SYNC_FIELDS element.
            return (SyncFields.Count > 0);
        }

        public bool ShouldSerializeSnoozeSettings()
        {
            return (SnoozeSettings != null);
        }

        [XmlElement("SNOOZE_SETTINGS")]
        public SnoozeSettingsObject SnoozeSettings { get; set; }  

        private List<Column> syncfields;

        [XmlArray("SYNC_FIELDS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("SYNC_FIELD", typeof (Column), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> SyncFields
        {
            // Creates an empty list on first read, so callers can Add without initialising it;
            // assigning null simply yields a fresh empty list on the next read.
            get
            {
                if (syncfields == null)
                {
                    syncfields = new List<Column>();
                }

                return syncfields;
            }
            set { syncfields = value; }
        }

        private List<Column> GetSanitizedColumns()
        {
            var clean = new List<Column>(Columns);
            // A name whose upper-cased text occurs within the upper-cased
            // EngageColumnsWithUnderScores keeps its underscores; any other name gets them
            // replaced by spaces, so FIRST_NAME, if not found there, becomes FIRST NAME.
            clean.ForEach(s => { s.Name = EngageColumnsWithUnderScores.ToUpper().Contains(s.Name.ToUpper()) ? s.Name : s.Name.Replace('_', ' '); });
            return clean;
        }

        private UpdateRecipientRequest GetThisSanitized()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares SyncFields,
            // SnoozeSettings and other references with this request; only Columns is then replaced
            // on the copy.
            var c = MemberwiseClone() as UpdateRecipientRequest;

            if (c != null)
            {
                c.Columns = GetSanitizedColumns();
            }
            return c;
        }

        public class SnoozeSettingsObject
        {
            [XmlElement("SNOOZED")]
            public bool IsSnoozed { get; set; }

            [XmlElement("RESUME_SEND_DATE")]
            public DateTime ResumeSendDate { get; set; }

            [XmlElement("DAYS_TO_SNOOZE")]
            public int DaysToSnooze { get; set; }

            /// <summary>
            /// A ResumeSendDate left at its default DateTime.MinValue is not written, while SNOOZED
            /// and DAYS_TO_SNOOZE are always written.
            /// </summary>
            public bool ShouldSerializeResumeSendDate()
            {
                return (ResumeSendDate != DateTime.MinValue);
            }
        }
    }
}
