/*
 * Names a cutting batch with a numeric UniqueId and lists its cut parts for XML output. The
 * constructor creates the part list empty, so an empty CutParts element is written when nothing is
 * added.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    public class LayoutCuttingBatch
    {
        private List<LayoutCutPart> _cutParts;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public LayoutCuttingBatch()
        {
            _cutParts = new List<LayoutCutPart>();
        }

        [XmlElement("UniqueId")]
        public long UniqueId { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlArray("CutParts")]
        public List<LayoutCutPart> CutParts
        {
            get { return _cutParts; }
            set { _cutParts = value; }
        }
    }
}
