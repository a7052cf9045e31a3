/*
 * Reads the RESULT reply to purging a table, carrying the job ID from JOB_ID.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class PurgeTableResponse : ResponseBase
    {
        [XmlElement("JOB_ID")]
        public int JobId;
    }
}
