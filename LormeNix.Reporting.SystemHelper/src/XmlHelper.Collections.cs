using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class XmlHelper
    {
        /// <summary>Writes the values as the text of item elements inside one collection element.</summary>
        public static void WriteValueCollection<T>(XmlWriter writer, string collectionName, string itemName, IEnumerable<T> values)
        {
            SerialiseCollection(writer, collectionName, itemName, values);
        }

        /// <summary>
        /// The texts of the item elements of the collection element the reader is on; the reader
        /// is left on the collection's end.
        /// </summary>
        public static List<string> ReadStringCollection(XmlReader reader)
        {
            var items = new List<string>();
            if (reader.IsEmptyElement)
                return items;
            int depth = reader.Depth;
            reader.Read();
            while (!reader.EOF && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
            {
                if (reader.NodeType == XmlNodeType.Element)
                    items.Add(reader.ReadElementContentAsString());
                else
                    reader.Read();
            }
            return items;
        }
    }
}
