/*
 * Holds the four values A, B, C and D of a cut plane as strings, each written as an element of
 * that name.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("Plane")]
    public class LayoutCutPlane
    {
        public LayoutCutPlane()
        { }

        public string A { get; set; }

        public string B { get; set; }

        public string C { get; set; }

        public string D { get; set; }
    }
}
