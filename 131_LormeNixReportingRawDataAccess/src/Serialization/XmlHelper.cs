using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.Serialization
{
    /// <summary>
    /// Reading helpers for package XML. A helper that consumes an element leaves the reader on that
    /// element's end tag (or on the element itself when it is empty), so the caller's next Read()
    /// moves to the following sibling.
    /// </summary>
    internal static class XmlHelper
    {
        /// <summary>Moves to the document's first element; false when there is none.</summary>
        public static bool ReadToFirstElement(XmlReader reader)
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                return true;
            }
            return reader.MoveToContent() == XmlNodeType.Element;
        }

        public static void SkipXmlElement(this XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.IsEmptyElement)
            {
                return;
            }
            using (XmlReader subtree = reader.ReadSubtree())
            {
                while (subtree.Read())
                {
                }
            }
        }

        /// <summary>
        /// Moves to the next child element of the current element with the given name, skipping
        /// other children. False once the parent's end tag is reached.
        /// </summary>
        public static bool GetNextNamedElement(this XmlReader reader, string name)
        {
            if (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement && reader.LocalName != name)
            {
                return false;
            }
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == name)
                    {
                        return true;
                    }
                    reader.SkipXmlElement();
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>The text content of the current element; empty for an empty element.</summary>
        public static string ReadElementAsText(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }
            StringBuilder text = new StringBuilder();
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.Read();
                while (subtree.Read())
                {
                    switch (subtree.NodeType)
                    {
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.SignificantWhitespace:
                            text.Append(subtree.Value);
                            break;
                    }
                }
            }
            return text.ToString();
        }

        /// <summary>The markup inside the current element.</summary>
        public static string ReadElementAsXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.Read();
                return subtree.ReadInnerXml();
            }
        }

        /// <summary>The markup of the current element itself, its children included.</summary>
        public static string SerializeElement(XmlReader reader)
        {
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.Read();
                return subtree.ReadOuterXml();
            }
        }

        public static bool ReadElementAsBool(XmlReader reader, ref bool value)
        {
            if (bool.TryParse(ReadElementAsText(reader).Trim(), out bool result))
            {
                value = result;
                return true;
            }
            return false;
        }

        public static bool ReadElementAsInt(XmlReader reader, ref int value)
        {
            if (int.TryParse(ReadElementAsText(reader), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
            {
                value = result;
                return true;
            }
            return false;
        }

        public static bool ReadElementAsDouble(XmlReader reader, ref double value)
        {
            if (double.TryParse(ReadElementAsText(reader), NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
            {
                value = result;
                return true;
            }
            return false;
        }

        public static bool ReadElementAsDateTime(XmlReader reader, ref DateTime value)
        {
            if (DateTime.TryParse(ReadElementAsText(reader), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
            {
                value = result;
                return true;
            }
            return false;
        }

        public static bool TryFindAttribute(this XmlReader reader, string name, out string value)
        {
            value = reader.GetAttribute(name);
            return value != null;
        }

        /// <summary>Copies the current element's attributes to the writer's open element.</summary>
        public static void CopyAttributes(XmlReader reader, XmlWriter writer)
        {
            for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
            {
                writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
            }
            reader.MoveToElement();
        }

        /// <summary>
        /// Copies the current element's attributes to the writer's open element, except the named
        /// one, whose value is returned instead.
        /// </summary>
        public static bool CopyAndExtractAttributes(XmlReader reader, XmlWriter writer, string name, out string value)
        {
            value = null;
            bool found = false;
            for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
            {
                if (!found && reader.LocalName == name)
                {
                    value = reader.Value;
                    found = true;
                }
                else
                {
                    writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
                }
            }
            reader.MoveToElement();
            return found;
        }

        /// <summary>Copies the current element whole.</summary>
        public static void CopyElement(XmlReader reader, XmlWriter writer)
        {
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.Read();
                writer.WriteNode(subtree, true);
            }
        }

        /// <summary>Copies the content of the current element, without the element itself.</summary>
        public static void CopyChildNodes(XmlReader reader, XmlWriter writer)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.Read();
                subtree.Read();
                while (!subtree.EOF && !(subtree.Depth == 0 && subtree.NodeType == XmlNodeType.EndElement))
                {
                    writer.WriteNode(subtree, true);
                }
            }
        }

        public static XmlReader CreateReaderFromString(string xml)
        {
            return XmlReader.Create(new StringReader(xml ?? string.Empty));
        }
    }
}
