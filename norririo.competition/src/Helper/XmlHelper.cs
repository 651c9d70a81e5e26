using System.IO;
using System.Xml.Serialization;

namespace norririo.competition.Helper
{
    public static class XmlHelper
    {
        /// <summary>
        /// Reads an object of type T from its XML text.
        /// </summary>
        public static T XmlDeserializeFromString<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
