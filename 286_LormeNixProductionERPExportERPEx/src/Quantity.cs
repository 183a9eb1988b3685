/*
 * An amount with a unit code; XmlSerializer writes UOMCode as an attribute and Amount as a child
 * element.
 */
using LormeNix.Foundation.Utilities.Serialization;
using System.Xml.Serialization;


namespace LormeNix.Production.ERPExport.ERPExportManager
{
    [PersistentlySerializable]
    public class Quantity
    {
        [XmlAttribute]
        public string UOMCode { get; set; }
        public decimal Amount { get; set; }
    }
}
