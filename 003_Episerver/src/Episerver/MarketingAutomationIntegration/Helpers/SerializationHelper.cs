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

			/// <summary>
			/// Takes an object and returns an XML string
			/// </summary>
			/// <param name="objectType">Object to serialize w/ typeof(objecttype)</param>
			/// <param name="obj">The actual object that needs serialized</param>
			/// <returns></returns>
			public static string Serialize(Type objectType, object obj)
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				// No XML declaration is written. XMLStartTag holds one for callers that need it.
				settings.OmitXmlDeclaration = true;

				MemoryStream memoryStream = new MemoryStream();
				XmlWriter writer = XmlWriter.Create(memoryStream, settings);

				// Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
				// xsi and xsd declarations to the root.
				XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces();
				emptyNamespaces.Add("", "");

				XmlSerializer serializer = new XmlSerializer(objectType);

				serializer.Serialize(writer, obj, emptyNamespaces);

				memoryStream.Flush();
				// Rewinding is required: after writing, the position is at the end, and ReadToEnd
				// would return an empty string.
				memoryStream.Seek(0, SeekOrigin.Begin);

				// StreamReader decodes UTF-8 by default and drops the byte order mark written
				// under XmlWriter's default encoding.
				StreamReader sr = new StreamReader(memoryStream);
				return sr.ReadToEnd();
			}

			/// <summary>
			/// Takes and xml string and returns a deserialized object
			/// </summary>
			/// <typeparam name="T">Object type (e.g., Recipient, Mailing)</typeparam>
			/// <param name="xml">The string returned by Engage</param>
			public static T Deserialize<T>(string xml)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				// GetBytes adds no byte order mark, so the parser sees only the string's own
				// content.
				MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xml));
				return (T)serializer.Deserialize(memoryStream);
			}

			private static String UTF8ByteArrayToString(Byte[] characters)
			{
				UTF8Encoding encoding = new UTF8Encoding();
				return encoding.GetString(characters);
			}

			private static Byte[] StringToUTF8ByteArray(String pXmlString)
			{
				UTF8Encoding encoding = new UTF8Encoding();
				return encoding.GetBytes(pXmlString);
			}
		}
	}
}
