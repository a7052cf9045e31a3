/*
 * Reads the RESULT reply for one recipient's data, each property bound to an element of its own
 * name and kept as text.
 */
using System;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class SelectRecipientDataResponse : ResponseBase
    {
        /// <summary>
        /// EMAIL and Email bind to differently cased elements, since XML names are case-sensitive.
        /// </summary>
        [Obsolete("Use property Email is recommended")]
        public string EMAIL { get; set; }
        public string Email { get; set; }
        public string RecipientId { get; set; }
        public string EmailType { get; set; }
        public string LastModified { get; set; }
        public string CreatedFrom { get; set; }
        public string OptedIn { get; set; }
        public string OptedOut { get; set; }
        public string ResumeSendDate { get; set; }
    }
}
