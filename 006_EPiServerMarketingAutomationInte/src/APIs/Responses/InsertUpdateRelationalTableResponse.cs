/*
 * Reads the RESULT of a relational table insert or update, exposing failed rows as a FAILURES
 * wrapper of FAILURE entries.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class InsertUpdateRelationalTableResponse : ResponseBase
    {
        [XmlArray("FAILURES", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("FAILURE", typeof(Failure), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Failure> Failures { get; set; }
    }
}
