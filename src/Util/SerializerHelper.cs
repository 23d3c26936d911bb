using System;
using System.IO;
using System.Xml.Serialization;

namespace Assets.Game.Util
{
    /// <summary>
    /// XML (de)serialization of the saved data and the level files.
    /// </summary>
    public static class SerializerHelper
    {
        public static string Serialize(object obj)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads from the text itself, so a byte-order mark left at its start is dropped first.
        /// </summary>
        public static object Deserialize(Type type, string xml)
        {
            using (StringReader reader = new StringReader(xml.TrimStart('\uFEFF')))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
