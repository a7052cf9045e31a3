/*
 * Maps the Engage fault XML: the request, the fault code and text, and the detail/error element
 * with its error id, module, class and method. FaultDetailErrorID is 0 when the detail or error
 * element is missing. FaultDetailError casts that id to APIError, so a missing detail gives
 * APIError value 0, and an id with no named member still gives an APIError value. SilverpopService
 * compares that value with specific APIError members to decide whether to retry or what error code
 * to throw.
 */
using Episerver.Marketing.Connector.Silverpop.Enums;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel
{
    [XmlRoot("Fault")]
    public class SilverpopAPIFault
    {
        #region Properties
        public string Request { get; set; }

        public string FaultCode { get; set; }
        public string FaultString { get; set; }
        public APIError FaultDetailError { get { return (APIError)FaultDetailErrorID; } }
        public int FaultDetailErrorID
        {
            get
            {
                // Either element can be absent from a fault, so both are checked before reading
                // the id.
                if (Detail != null && Detail.Error != null) {
                    return Detail.Error.ErrorID;
                }
                return 0;
            }
        }

        [XmlElement(ElementName = "detail")]
        public FaultDetail Detail { get; set; }
        #endregion
        #region Internal Classes

        public class FaultDetail
        {
            [XmlElement(ElementName = "error")]
            public FaultError Error { get; set; }

            public class FaultError
            {
                [XmlElement(ElementName = "errorid")]
                public int ErrorID { get; set; }
                [XmlElement(ElementName = "module")]
                public string Module { get; set; }
                [XmlElement(ElementName = "class")]
                public string Class { get; set; }
                [XmlElement(ElementName = "method")]
                public string Method { get; set; }

            }
        }
        #endregion
    }
}
