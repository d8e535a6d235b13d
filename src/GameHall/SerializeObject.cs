// Project's own (missing from the first commit): reads an object back from its XML text.
using System.IO;
using System.Xml.Serialization;

namespace GameHall
{
    public static class SerializeObject<T>
    {
        public static T XmlDesrializeByString(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
