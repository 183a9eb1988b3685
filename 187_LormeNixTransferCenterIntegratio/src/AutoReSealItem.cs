/*
 * Holds an item id and a tracking id, both written as XML attributes.
 */
using System.Xml.Serialization;

namespace LormeNix.TransferCenter.Integration
{
    public sealed class AutoReSealItem
    {
        [XmlAttribute]
        public string ItemId { get; set; }

        [XmlAttribute]
        public string TrackingId { get; set; }
    }
}
