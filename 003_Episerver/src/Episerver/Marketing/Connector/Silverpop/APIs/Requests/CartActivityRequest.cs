/*
 * Builds the XML envelope for an InsertUpdateRelationalTable call that writes one cart line item
 * as a single row of a relational table. The overridden ToXML concatenates the whole envelope by
 * hand instead of using the base serializer. As a result, the base Columns list and any XML
 * attributes play no part in the output. Each property becomes one COLUMN element whose name is
 * fixed in the string and whose value sits in a CDATA section. Callers fill the properties and
 * then call ToXML.
 */
using EPiServer.MarketingAutomationIntegration.Helpers;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Carries no XML attributes; the column names sent come only from the string literals in
    /// ToXML.
    /// </summary>
    public class CartActivityRequest : RequestBase
    {
        /// <summary>
        /// Written into the TABLE_ID element rather than into a column of the row.
        /// </summary>
        public int TableId { get; set; }

        /// <summary>
        /// Sent under the upper-case column name EMAIL, while every other column keeps the
        /// property's own spelling.
        /// </summary>
        public string Email { get; set; }

        public int LineItemId { get; set; }

        public int OrderFormId { get; set; }

        public int OrderGroupId { get; set; }

        public string Catalog { get; set; }

        public string CatalogNode { get; set; }

        public string ParentCatalogEntryId { get; set; }

        public string CatalogEntryId { get; set; }

        /// <summary>
        /// Formatted with f0 under the invariant culture, so a value such as 3.00 is sent as 3.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// The four price values are formatted with the invariant culture, so 12.50 is sent as
        /// 12.50 with a period even where the current culture uses a comma.
        /// </summary>
        public decimal PlacedPrice { get; set; }

        public decimal ListPrice { get; set; }

        public decimal LineItemDiscountAmount { get; set; }

        public decimal ExtendedPrice { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string DisplayName { get; set; }

        public string SP_ID { get; set; }

        /// <summary>
        /// Feeds two columns: ActivityDate gets the invariant short date pattern (month/day/year),
        /// and ActivityDateTime gets the invariant general pattern with both date and time.
        /// </summary>
        public DateTime ActivityDate { get; set; }

        public string ActivityType { get; set; }

        public string ImageUrl { get; set; }

        public string ProductUrl { get; set; }

        /// <summary>
        /// Serializes the Request class to XML
        /// </summary>
        /// <returns>String serialized object to XML</returns>
        public override string ToXML()
        {
            // The order of the concatenated parts is the order of the columns in the row; the
            // final literal closes ROW, ROWS, the table element, Body and Envelope.
            return string.Format("<Envelope><Body><InsertUpdateRelationalTable><TABLE_ID>{0}</TABLE_ID><ROWS><ROW>", TableId.ToString())
                   + string.Format("<COLUMN name=\"EMAIL\"><![CDATA[{0}]]></COLUMN>", Email)
                   + string.Format("<COLUMN name=\"LineItemId\"><![CDATA[{0}]]></COLUMN>", LineItemId)
                   + string.Format("<COLUMN name=\"OrderFormId\"><![CDATA[{0}]]></COLUMN>", OrderFormId)
                   + string.Format("<COLUMN name=\"OrderGroupId\"><![CDATA[{0}]]></COLUMN>", OrderGroupId)
                   + string.Format("<COLUMN name=\"Catalog\"><![CDATA[{0}]]></COLUMN>", Catalog)
                   + string.Format("<COLUMN name=\"CatalogNode\"><![CDATA[{0}]]></COLUMN>", CatalogNode)
                   + string.Format("<COLUMN name=\"ParentCatalogEntryId\"><![CDATA[{0}]]></COLUMN>", ParentCatalogEntryId)
                   + string.Format("<COLUMN name=\"CatalogEntryId\"><![CDATA[{0}]]></COLUMN>", CatalogEntryId)
                   + string.Format("<COLUMN name=\"Quantity\"><![CDATA[{0}]]></COLUMN>", Quantity.ToString("f0", CultureInfo.InvariantCulture))
                   + string.Format(CultureInfo.InvariantCulture, "<COLUMN name=\"PlacedPrice\"><![CDATA[{0}]]></COLUMN>", PlacedPrice)
                   + string.Format(CultureInfo.InvariantCulture, "<COLUMN name=\"ListPrice\"><![CDATA[{0}]]></COLUMN>", ListPrice)
                   + string.Format(CultureInfo.InvariantCulture, "<COLUMN name=\"LineItemDiscountAmount\"><![CDATA[{0}]]></COLUMN>", LineItemDiscountAmount)
                   + string.Format(CultureInfo.InvariantCulture, "<COLUMN name=\"ExtendedPrice\"><![CDATA[{0}]]></COLUMN>", ExtendedPrice)
                   + string.Format("<COLUMN name=\"Description\"><![CDATA[{0}]]></COLUMN>", Description)
                   + string.Format("<COLUMN name=\"Status\"><![CDATA[{0}]]></COLUMN>", Status)
                   + string.Format("<COLUMN name=\"DisplayName\"><![CDATA[{0}]]></COLUMN>", DisplayName)
                   + string.Format("<COLUMN name=\"SP_ID\"><![CDATA[{0}]]></COLUMN>", SP_ID)
                   + string.Format("<COLUMN name=\"ActivityDate\"><![CDATA[{0}]]></COLUMN>", ActivityDate.ToString("d", CultureInfo.InvariantCulture))
                   + string.Format("<COLUMN name=\"ActivityDateTime\"><![CDATA[{0}]]></COLUMN>", ActivityDate.ToString(CultureInfo.InvariantCulture))
                   + string.Format("<COLUMN name=\"ActivityType\"><![CDATA[{0}]]></COLUMN>", ActivityType)
                   + string.Format("<COLUMN name=\"ImageUrl\"><![CDATA[{0}]]></COLUMN>", ImageUrl)
                   + string.Format("<COLUMN name=\"ProductUrl\"><![CDATA[{0}]]></COLUMN>", ProductUrl)
                   + "</ROW> </ROWS></InsertUpdateRelationalTable> </Body></Envelope>";
        }
    }




}
