/*
 * Round-trips objects through XML strings with XmlSerializer. Serialize uses the object's runtime
 * type, so Deserialize must be given that same type to rebuild the object.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
    public class StringXmlSerializer
    {
        /// <summary>
        /// A null object gives an empty string, which Deserialize turns back into null.
        /// </summary>
        public static string Serialize(object obj) {
            if (obj == null)
                return string.Empty;
            var serializer = new XmlSerializer(obj.GetType());
            using (StringWriter sw = new StringWriter())
            {
                serializer.Serialize(sw, obj);
                return sw.GetStringBuilder().ToString();
            }
        }

        public static object Deserialize(Type type, string data)
        {
            if (string.IsNullOrEmpty(data))
                return null;

            var serializer = new XmlSerializer(type);
            using (StringReader sr = new StringReader(data))
            {
                return serializer.Deserialize(sr);
            }
        }
    }
}
