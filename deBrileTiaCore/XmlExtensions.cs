using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace de.BrileTia.Core
{
    public static class XmlExtensions
    {
        public static T XmlDeserialize<T>(this string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Serializes the object's runtime type; the text declares UTF-8, the encoding File.WriteAllText uses.
        /// </summary>
        public static string XmlSerializeString(this object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                {
                    new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
