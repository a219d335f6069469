/*
 * Converts objects to and from XML text with XmlSerializer, using the runtime type when writing
 * and the requested type T when reading.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
    public static class SerializeToString
    {
        public static string XmlSerializeToString(object obj)
        {
            // A null object gives an empty string, which XmlDeserializeFromString turns back into
            // default(T).
            if (obj == null)
                return "";
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// An empty or unreadable string gives default(T).
        /// </summary>
        public static T XmlDeserializeFromString<T>(string text)
        {
            if (string.IsNullOrEmpty(text))
                return default(T);
            // XmlSerializer reports malformed XML as InvalidOperationException, which is caught
            // here; other exceptions still propagate.
            try
            {
                using (StringReader reader = new StringReader(text))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return default(T);
            }
        }
    }
}
