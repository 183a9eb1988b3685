using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.Converters
{
    /// <summary>
    /// Reads the package value of a column that was renamed or moved and gives the value of the
    /// column that replaced it. False means the value could not be converted.
    /// </summary>
    internal interface IDataValueConverter
    {
        bool TryConvertXmlDataValue(XmlReader reader, out object value);
    }
}
