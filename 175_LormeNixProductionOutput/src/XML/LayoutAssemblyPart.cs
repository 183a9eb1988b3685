/*
 * Pairs a string part id with a LayoutTransform for XML output; both start null and are omitted
 * until set.
 */
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    public class LayoutAssemblyPart
    {
        public LayoutAssemblyPart()
        { }

        [XmlElement("PartId")]
        public string PartId { get; set; }

        [XmlElement("Transform")]
        public LayoutTransform Transform { get; set; }
    }
}
