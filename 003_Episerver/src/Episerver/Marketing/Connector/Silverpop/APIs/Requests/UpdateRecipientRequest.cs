/*
 * Models the UpdateRecipient request on top of the recipient id, list id and visitor key from
 * RecipientBaseRequest. ShouldSerialize methods leave out values that are unset. GetThisSanitized
 * returns a shallow copy whose column names have their underscores turned into spaces.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the Update Recipient Request in Engage
    /// </summary>
    [XmlRoot("UpdateRecipient")]
    public class UpdateRecipientRequest : RecipientBaseRequest
    {
        /// <summary>
        /// encoded recipient id string to include in url for access to special internal api
        /// </summary>
        [XmlElement("ENCODED_RECIPIENT_ID")]
        public string EncodedRecipientID {get; set; }

        public bool ShouldSerializeRecipientID() 
        {
            return RecipientID != 0;
        }

        public bool ShouldSerializeVisitorKey()
        {
            return VisitorKey != null;
        }

        /// <summary>
        /// Reading SyncFields creates the list, so this check never meets null, and an empty list
        /// writes no SYNC_FIELDS element.
        /// </summary>
        public bool ShouldSerializeSyncFields()
        {
            return SyncFields.Count > 0;
        }

        [XmlElement("SNOOZE_SETTINGS")]
        public SnoozeSettingsObject SnoozeSettings {get; set;}
        public bool ShouldSerializeSnoozeSettings()
        {
            return SnoozeSettings != null;
        }

        public class SnoozeSettingsObject 
        {
            [XmlElement("SNOOZED")]
            public bool IsSnoozed { get; set; }

            [XmlElement("RESUME_SEND_DATE")]
            public DateTime ResumeSendDate { get; set; }
            
            /*
             Corrects XMl for SnoozeSettings model
             */
            public bool ShouldSerializeResumeSendDate()
            {
                // An unset resume date is omitted, while SNOOZED and DAYS_TO_SNOOZE are always
                // written once SnoozeSettings exists.
                return ResumeSendDate != DateTime.MinValue;
            }

            [XmlElement("DAYS_TO_SNOOZE")]
            public int DaysToSnooze { get; set; }

        };

        private List<Column> syncfields;

        [XmlArray("SYNC_FIELDS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("SYNC_FIELD", typeof(Column), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> SyncFields
        {
            get { return syncfields ?? (syncfields = new List<Column>()); }
            set { syncfields = value; }
        }

        private List<Column> GetSanitizedColumns()
        {
            List<Column> records = new List<Column>(Columns);
            records.ForEach(s =>
            {
                // This is a case-insensitive substring test on the comma-separated list. For
                // example, Campaign_ID is kept because it appears inside ENGAGE_CAMPAIGN_ID, while
                // First_Name becomes First Name.
                s.Name = EngageColumnsWithUnderScores.ToUpper().Contains(s.Name.ToUpper()) ? s.Name : s.Name.Replace('_', ' '); 
            });

            return records;
        }

        private UpdateRecipientRequest GetThisSanitized()
        {
            // MemberwiseClone is shallow, so SyncFields and SnoozeSettings stay shared with the
            // original and only Columns is replaced.
            UpdateRecipientRequest sanitized = this.MemberwiseClone() as UpdateRecipientRequest;
            sanitized.Columns = this.GetSanitizedColumns();
            return sanitized;
        }
    }
}
