using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The AddContactToProgram API call allows the user to add an existing contact to an existing program. If the contact is already in another active program this call will fail.
    /// </summary>
    [XmlRoot("AddContactToProgram")]
    public class AddContactToProgramRequest : RequestBase
    {
        #region Properties
        /// <remarks>
        /// Required.
        /// </remarks>
        [XmlElement("PROGRAM_ID")]
        public long ProgramID { get; set; }
        /// <remarks>
        /// Required.
        /// </remarks>
        [XmlElement("CONTACT_ID")]
        public long RecipientID { get; set; }

        #endregion
    }
}
