/*
 * Lists one part in a cutting batch for XML output, giving the part id, how many to cut and the
 * next station.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("CutPart")]
    public class LayoutCutPart
    {
        private long _partId;
        private int _quantity;
        private string _nextStation;

        /// <summary>
        /// Quantity defaults to 1, so a part added without setting it is written as a single piece.
        /// NextStation stays null and is then left out of the XML.
        /// </summary>
        public LayoutCutPart()
        {
            this._quantity = 1;
        }

        [XmlElement(ElementName = "PartId")]
        public long PartId
        {
            get { return _partId; }
            set { _partId = value; }
        }

        [XmlElement(ElementName = "Quantity")]
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// Destination station for this CutPart.
        /// </summary>
        [XmlElement(ElementName = "NextStation")]
        public string NextStation
        {
            get { return _nextStation; }
            set { _nextStation = value; }
        }
    }
}
