using System;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Helpers;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Converters
{
    /// <summary>
    /// Converts a report template of the former binary column (base 64 text of the compressed
    /// template) to the XML text of the column that replaced it.
    /// </summary>
    internal class BinaryToXmlTemplateValueConverter : IDataValueConverter
    {
        public static readonly BinaryToXmlTemplateValueConverter Instance = new BinaryToXmlTemplateValueConverter();

        private BinaryToXmlTemplateValueConverter()
        {
        }

        public bool TryConvertXmlDataValue(XmlReader reader, out object value)
        {
            value = null;
            string text = XmlHelper.ReadElementAsText(reader);
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            value = DataCompressor.DecompressData(Convert.FromBase64String(text));
            return true;
        }
    }
}
