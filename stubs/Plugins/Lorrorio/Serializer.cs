// Stand-in for the maker's toolkit serializer: XML text through XmlSerializer.
using System.IO;
using System.Xml.Serialization;

namespace Lorrorio.Core
{
	public static class Serializer
	{
		public static string XmlEncode<T>(T obj)
		{
			using (StringWriter writer = new StringWriter())
			{
				new XmlSerializer(typeof(T)).Serialize(writer, obj);
				return writer.ToString();
			}
		}

		/// <summary>Throws when the text is not an XML document of T.</summary>
		public static T XmlDecode<T>(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}
}
