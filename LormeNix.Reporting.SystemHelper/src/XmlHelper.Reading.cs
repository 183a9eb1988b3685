using System.Xml;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class XmlHelper
    {
        /// <summary>
        /// Reads the attribute of the name on the reader's current element into value; false, and
        /// value left as it is, when the element has no such attribute.
        /// </summary>
        public static bool TryFindSingleAttribute(XmlReader reader, string name, ref string value)
        {
            string found = reader.GetAttribute(name);
            if (found == null)
                return false;
            value = found;
            return true;
        }

        /// <summary>
        /// The reader's current element with its content as XML text; the reader is left after it.
        /// </summary>
        public static string ReadOuterElementAsXml(XmlReader reader)
        {
            reader.MoveToContent();
            return reader.ReadOuterXml();
        }
    }
}
