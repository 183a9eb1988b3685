/*
 * Pairs a numeric plate id and a panel point string with a LayoutTransform for XML output; the id
 * is always written, even when 0.
 */
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    public class LayoutAssemblyPlate
    {
        public LayoutAssemblyPlate()
        { }

        [XmlElement("PlateId")]
        public long PlateId { get; set; }

        [XmlElement("PanelPoint")]
        public string PanelPoint { get; set; }

        [XmlElement("Transform")]
        public LayoutTransform Transform { get; set; }
    }
}
