using System;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Reading of the composer's and the blocks' XML. Each method that reads an element leaves the
    /// reader on that element's end tag (or on the element itself when it is empty).
    /// </summary>
    internal static class XmlInputHelper
    {
        /// <summary>
        /// Moves to the next element of the name at the reader's level, skipping other elements
        /// whole. Returns false, on the parent's end tag, when there is none.
        /// </summary>
        public static bool GetNextNamedElement(XmlReader reader, string elementName)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == elementName)
                    {
                        return true;
                    }
                    SkipXmlElement(reader);
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The text of the element and of everything in it.
        /// </summary>
        public static string ReadElementAsText(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }
            var text = new StringBuilder();
            int depth = 0;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (!reader.IsEmptyElement)
                        {
                            depth++;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (depth == 0)
                        {
                            return text.ToString();
                        }
                        depth--;
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        text.Append(reader.Value);
                        break;
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Passes over the element and everything in it.
        /// </summary>
        public static void SkipXmlElement(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.IsEmptyElement)
            {
                return;
            }
            int depth = 0;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                {
                    depth++;
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (depth == 0)
                    {
                        return;
                    }
                    depth--;
                }
            }
        }

        public static bool TryReadBoolean(XmlReader reader, out bool value)
        {
            string text = ReadElementAsText(reader).Trim();
            if (bool.TryParse(text, out value))
            {
                return true;
            }
            value = text == "1";
            return text == "1" || text == "0";
        }

        public static bool TryReadGuid(XmlReader reader, out Guid value)
        {
            return Guid.TryParse(ReadElementAsText(reader).Trim(), out value);
        }
    }
}
