/*
 * Pairs a description with a cut plane, written as a Plane element, for XML output; both start
 * null.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("CutFeature")]
    public class LayoutCutFeature
    {
        public string Description { get; set; }

        [XmlElement("Plane")]
        public LayoutCutPlane CutPlane { get; set; }

        public LayoutCutFeature()
        { }
    }
}
