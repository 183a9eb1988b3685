/*
 * XmlEnum makes XmlSerializer write Small as "0" and Large as "1".
 */
using System.Xml.Serialization;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
    public enum IconSize
    {
        [XmlEnum("0")]
        Small = 0,
        [XmlEnum("1")]
        Large = 1,
    }
}
