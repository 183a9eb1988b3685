using System.Xml;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Converters
{
    /// <summary>
    /// Converts a former true/false column to the SMALLINT column that replaced it: false is 0,
    /// true is 1.
    /// </summary>
    internal class BoolToShortDataValueConverter : IDataValueConverter
    {
        public static readonly BoolToShortDataValueConverter Instance = new BoolToShortDataValueConverter();

        private BoolToShortDataValueConverter()
        {
        }

        public bool TryConvertXmlDataValue(XmlReader reader, out object value)
        {
            bool flag = false;
            bool converted = XmlHelper.ReadElementAsBool(reader, ref flag);
            value = converted ? (object)(short)(flag ? 1 : 0) : null;
            return converted;
        }
    }
}
