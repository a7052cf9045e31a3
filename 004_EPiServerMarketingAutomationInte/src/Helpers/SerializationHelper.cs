/*
 * Converts objects to XML strings and back with XmlSerializer. Serialize writes into a memory
 * stream with no XML declaration and no namespace attributes, then reads the text back.
 * Deserialize encodes the string as UTF-8 bytes before deserializing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class SerializationHelper
    {
        public static class XML
        {
            public const string XMLStartTag = "<?xml version=\"1.0\" ?>";

            public static string Serialize(System.Type objectType, object obj)
            {
                XmlWriterSettings settings = new XmlWriterSettings() { OmitXmlDeclaration = true };
                MemoryStream ms = new MemoryStream();
                XmlWriter xw = XmlWriter.Create(ms, settings);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the xsi and xsd namespace
                // declarations off the root element.
                ns.Add("", "");
                XmlSerializer xs = new XmlSerializer(objectType);
                xs.Serialize(xw, obj, ns);
                ms.Flush();
                // Rewinds the stream so the reader starts at the first byte written.
                ms.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(ms);

                return sr.ReadToEnd();
            }

            public static T Deserialize<T>(string xml)
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                // The string is turned into UTF-8 bytes, so the serializer reads from a byte
                // stream rather than from the string itself.
                MemoryStream ms = new MemoryStream(StringToUTF8ByteArray(xml));
                return (T)xs.Deserialize(ms);
            }

            private static string UTF8ByteArrayToString(Byte[] characters)
            {
                UTF8Encoding encoding = new UTF8Encoding();
                return encoding.GetString(characters);
            }

            private static Byte[] StringToUTF8ByteArray(string pXmlString)
            {
                UTF8Encoding encoding = new UTF8Encoding();
                return encoding.GetBytes(pXmlString);
            }
        }
    }
}
