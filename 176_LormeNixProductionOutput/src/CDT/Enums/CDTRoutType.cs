/*
 * Cut line types; XmlEnum fixes each one's XML name to match its member name.
 */
using System.Xml.Serialization;

namespace LormeNix.Production.Output.CDT.Enums
{
    public enum CDTRoutType
    {
        [XmlEnum("NoLines")]
        NoLines,
        [XmlEnum("SawLines")]
        SawLines,
        [XmlEnum("MillingLines")]
        MillingLines,
        [XmlEnum("RoutLines")]
        RoutLines
    }
}
