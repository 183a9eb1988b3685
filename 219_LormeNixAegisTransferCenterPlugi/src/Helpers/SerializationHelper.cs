/*
 * Serializes objects to XML text with XmlSerializer. The one-argument overload builds a serializer
 * for the object's runtime type and hands off to the overload that does the writing. The
 * simplified form drops the XML declaration and the default xsi and xsd namespace declarations.
 * The default form is indented and starts with a version-only declaration.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LormeNix.Aegis.TransferCenterPlugin.Helpers
{
    internal static class SerializationHelper
    {
        /// <summary>
        /// Converts an object into a string.
        /// </summary>
        public static string ObjectToString(object obj, bool simplifyXml = false)
        {
            string result = null;
            if (obj != null)
            {
                result = ObjectToString(new XmlSerializer(obj.GetType()), obj, simplifyXml);
            }
            return result;
        }

        /// <summary>
        /// Converts an object into a string.
        /// </summary>
        public static string ObjectToString(XmlSerializer serializer, object obj, bool simplifyXml = false)
        {
            string result = null;
            if (obj != null)
            {
                StringBuilder builder = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the serializer from adding
                // its default xsi and xsd declarations to the root element.
                if (simplifyXml)
                {
                    settings.OmitXmlDeclaration = true;
                    ns.Add(string.Empty, string.Empty);
                }
                else
                {
                    settings.Indent = true;
                }
                using (XmlWriter writer = XmlWriter.Create(builder, settings))
                {
                    if (!simplifyXml)
                    {
                        // Written by hand so the declaration carries only the version and no
                        // encoding attribute.
                        writer.WriteProcessingInstruction("xml", "version=\"1.0\"");
                    }
                    serializer.Serialize(writer, obj, ns);
                }

                result = builder.ToString();
            }
            return result;
        }
    }
}
