/*
 * Trim modes carrying XmlEnum text; the members share values in pairs.
 */
using System.Xml.Serialization;

namespace LormeNix.Production.Output.WUP.Enums
{
    public enum WUPTrimType
    {
        [XmlEnum(Name = "None")]
        None = 0,
        [XmlEnum(Name = "Use Rout Lines (PAF)")]
        UseRoutLines = 1,
        /// <summary>
        /// Equal in value to UseRoutLines, so a comparison with UseRoutLines also matches this
        /// member.
        /// </summary>
        [XmlEnum(Name = "PAF")]
        Pamir_UseRoutLines = 1,
        [XmlEnum(Name = "Use Saw Lines (PSG)")]
        UseSawLines = 2,
        [XmlEnum(Name = "PSG")]
        Pamir_UseSawLines = 2,
    }
}
