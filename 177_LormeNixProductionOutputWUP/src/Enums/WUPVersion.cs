/*
 * Output format versions; each member carries the same text as its Description, which
 * GetDescriptionAttribute returns, and as its XmlEnum name.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.WUP.Enums
{
    public enum WUPVersion
    {
        [Description("3.3")]
        [XmlEnum(Name = "3.3")]
        V33,

        [Description("3.4")]
        [XmlEnum(Name = "3.4")]
        V34,

        [Description("1.61")]
        [XmlEnum(Name = "1.61")]
        v161,

        [Description("2027")]
        [XmlEnum(Name = "2027")]
        WUP2027
    }
}
