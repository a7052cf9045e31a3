/*
 * Builds an InsertUpdateRelationalTable request that writes one cart line item as a single row
 * into the relational table given by TableId. Instead of relying on serializer attributes, it
 * overrides ToXML and assembles the whole Envelope/Body document by string concatenation. Each
 * property becomes one COLUMN element with its value wrapped in CDATA. Decimals and dates use the
 * invariant culture, so the output does not change with the server's regional settings.
 */
using System;
using System.Globalization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    public class CartActivityRequest:RequestBase
    {
        /// <summary>
        /// Written into the TABLE_ID element rather than as a COLUMN; every other property becomes
        /// a row column.
        /// </summary>
        public int TableId
        {
            get;
            set;
        }
        public string Email
        {
            get;
            set;
        }
        public int LineItemId
        {
            get;
            set;
        }
        public int OrderFormId
        {
            get;
            set;
        }

        public int OrderGroupId
        {
            get;
            set;
        }
        public string Catalog
        {
            get;
            set;
        }
        public string CatalogNode
        {
            get;
            set;
        }
        public string ParentCatalogEntryId
        {
            get;
            set;
        }
        public string CatalogEntryId
        {
            get;
            set;
        }
        public decimal Quantity
        {
            get;
            set;
        }
        public decimal PlacedPrice
        {
            get;
            set;
        }
        public decimal ListPrice
        {
            get;
            set;
        }
        public decimal LineItemDiscountAmount
        {
            get;
            set;
        }
        public decimal ExtendedPrice
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public string Status
        {
            get;
            set;
        }
        public string DisplayName
        {
            get;
            set;
        }
        public string SP_ID
        {
            get;
            set;
        }
        public DateTime ActivityDate
        {
            get;
            set;
        }
        public string ActivityType
        {
            get;
            set;
        }
        public string ImageUrl
        {
            get;
            set;
        }
        public string ProductUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Column names are fixed strings matching the property names, except that Email is written
        /// as EMAIL and ActivityDate fills two columns. Null string properties format as empty
        /// CDATA sections.
        /// </summary>
        public override string ToXML()
        {
            string xml = string.Empty;

            xml= string.Format(@"<Envelope><Body><InsertUpdateRelationalTable><TABLE_ID>{0}</TABLE_ID><ROWS><ROW>", TableId.ToString());

            xml += string.Format(@"<COLUMN name=""EMAIL""><![CDATA[{0}]]></COLUMN>", Email);
            xml += string.Format(@"<COLUMN name=""LineItemId""><![CDATA[{0}]]></COLUMN>", LineItemId);
            xml += string.Format(@"<COLUMN name=""OrderFormId""><![CDATA[{0}]]></COLUMN>", OrderFormId);
            xml += string.Format(@"<COLUMN name=""OrderGroupId""><![CDATA[{0}]]></COLUMN>", OrderGroupId);
            xml += string.Format(@"<COLUMN name=""Catalog""><![CDATA[{0}]]></COLUMN>", Catalog);
            xml += string.Format(@"<COLUMN name=""CatalogNode""><![CDATA[{0}]]></COLUMN>", CatalogNode);
            xml += string.Format(@"<COLUMN name=""ParentCatalogEntryId""><![CDATA[{0}]]></COLUMN>", ParentCatalogEntryId);
            xml += string.Format(@"<COLUMN name=""CatalogEntryId""><![CDATA[{0}]]></COLUMN>", CatalogEntryId);
            // The f0 format rounds Quantity to a whole number, so 2.6 becomes "3" and 2.0 becomes
            // "2".
            xml += string.Format(@"<COLUMN name=""Quantity""><![CDATA[{0}]]></COLUMN>", Quantity.ToString("f0", CultureInfo.InvariantCulture));
            // The invariant culture keeps a period as the decimal separator, and decimal keeps its
            // scale, so 12.50m is written as "12.50" even where the server culture uses a comma.
            xml += string.Format(CultureInfo.InvariantCulture, @"<COLUMN name=""PlacedPrice""><![CDATA[{0}]]></COLUMN>", PlacedPrice);
            xml += string.Format(CultureInfo.InvariantCulture, @"<COLUMN name=""ListPrice""><![CDATA[{0}]]></COLUMN>", ListPrice);
            xml += string.Format(CultureInfo.InvariantCulture, @"<COLUMN name=""LineItemDiscountAmount""><![CDATA[{0}]]></COLUMN>", LineItemDiscountAmount);
            xml += string.Format(CultureInfo.InvariantCulture, @"<COLUMN name=""ExtendedPrice""><![CDATA[{0}]]></COLUMN>", ExtendedPrice);
            xml += string.Format(@"<COLUMN name=""Description""><![CDATA[{0}]]></COLUMN>", Description);
            xml += string.Format(@"<COLUMN name=""Status""><![CDATA[{0}]]></COLUMN>", Status);
            xml += string.Format(@"<COLUMN name=""DisplayName""><![CDATA[{0}]]></COLUMN>", DisplayName);

            xml += string.Format(@"<COLUMN name=""SP_ID""><![CDATA[{0}]]></COLUMN>", SP_ID);
            // The invariant "d" format gives a short date with month, day and four-digit year
            // separated by slashes, and no time part.
            xml += string.Format(@"<COLUMN name=""ActivityDate""><![CDATA[{0}]]></COLUMN>", ActivityDate.ToString("d", CultureInfo.InvariantCulture));

            // With no format specifier the invariant general pattern applies, so this column gets
            // the same date followed by the time with seconds.
            xml += string.Format(@"<COLUMN name=""ActivityDateTime""><![CDATA[{0}]]></COLUMN>", ActivityDate.ToString(CultureInfo.InvariantCulture));

            xml += string.Format(@"<COLUMN name=""ActivityType""><![CDATA[{0}]]></COLUMN>", ActivityType);
            xml += string.Format(@"<COLUMN name=""ImageUrl""><![CDATA[{0}]]></COLUMN>", ImageUrl);
            xml += string.Format(@"<COLUMN name=""ProductUrl""><![CDATA[{0}]]></COLUMN>", ProductUrl);
            xml += @"</ROW> </ROWS></InsertUpdateRelationalTable> </Body></Envelope>";
            return xml;
        }
    }
}
