/*
 * Holds one 2D point for XML under the Coord2D type, with X and Y kept as preformatted strings.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("Coord2D")]
    public class LayoutCoords
    {
        public LayoutCoords()
        { }

        [XmlElement("X")]
        public string X { get; set; }

        [XmlElement("Y")]
        public string Y { get; set; }
    }
}
