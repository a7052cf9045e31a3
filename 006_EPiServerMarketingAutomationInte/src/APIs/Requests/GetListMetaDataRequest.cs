using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The GetListMetaData API call gets the metadata for a specific list.
    /// </summary>
    [XmlRoot("GetListMetaData")]
    public class GetListMetaDataRequest : RequestBase
    {
        #region Properties
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }
        #endregion
    }
}
