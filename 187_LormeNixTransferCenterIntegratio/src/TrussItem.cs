/*
 * Describes one truss by id, name, version, span and pitch, each written as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.TransferCenter.Integration
{
    public sealed class TrussItem
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Span and Pitch are floats, so XmlSerializer writes them in culture-invariant number
        /// form.
        /// </summary>
        [XmlAttribute]
        public float Span { get; set; }

        [XmlAttribute]
        public float Pitch { get; set; }

    }
}
