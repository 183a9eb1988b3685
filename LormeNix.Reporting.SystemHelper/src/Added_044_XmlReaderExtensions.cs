using System.Xml;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// XmlHelper's reads in the extension form the report data providers call them in
    /// (reader.TryReadToRootElement(), reader.TryReadBool(ref value)).
    /// </summary>
    public static class XmlReaderExtensions
    {
        /// <summary>Moves the reader to the document's root element, as XmlHelper.TryReadToRootElement.</summary>
        public static bool TryReadToRootElement(this XmlReader reader)
        {
            return XmlHelper.TryReadToRootElement(reader);
        }

        /// <summary>
        /// Reads a boolean value; on success it goes into value, otherwise value keeps what it held.
        /// </summary>
        public static bool TryReadBool(this XmlReader reader, ref bool value)
        {
            bool read;
            if (!XmlHelper.TryReadBool(reader, out read))
            {
                return false;
            }

            value = read;
            return true;
        }
    }
}
