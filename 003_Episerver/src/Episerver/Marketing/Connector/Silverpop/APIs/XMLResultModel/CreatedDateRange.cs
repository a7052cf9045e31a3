/*
 * The two DateTime properties are left out of XML serialization. The string helpers stand in for
 * them as BEGIN_DATE and END_DATE, written as month/day/year with a 24-hour time under the
 * invariant culture. Reading parses with the same culture, so the month comes first.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// The creation dates a GetPrograms request is limited to.
    /// </summary>
    public class CreatedDateRange
    {
        [XmlIgnore]
        public DateTime BeginDate { get; set; }

        [XmlIgnore]
        public DateTime EndDate { get; set; }

        [XmlElement("BEGIN_DATE")]
        public string BeginDateXMLHelper
        {
            get { return BeginDate.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture); }
            set { BeginDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }

        [XmlElement("END_DATE")]
        public string EndDateXMLHelper
        {
            get { return EndDate.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture); }
            set { EndDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }
    }
}
