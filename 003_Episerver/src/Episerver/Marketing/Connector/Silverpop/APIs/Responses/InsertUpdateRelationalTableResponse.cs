/*
 * Reads the RESULT reply to inserting or updating relational table rows, collecting each FAILURE
 * inside FAILURES as a Failure entry.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class InsertUpdateRelationalTableResponse : ResponseBase
    {
        [XmlArray("FAILURES", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("FAILURE", typeof(Failure), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Failure> Failures { get; set; }
    }
}
