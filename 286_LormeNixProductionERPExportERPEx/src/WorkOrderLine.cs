/*
 * One XML line of a work order, with Type written as an attribute. The XML writer fills only Type,
 * ProductCode and Quantity, so Tally, PackReference and CreatePack stay null and are left out.
 */
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Xml.Serialization;


namespace LormeNix.Production.ERPExport.ERPExportManager
{
    [PersistentlySerializable]
    public class WorkOrderLine
    {
        [XmlAttribute]
        public string Type { get; set; }
        public string ProductCode { get; set; }
        public Quantity Quantity { get; set; }
        public string Tally { get; set; }
        public string PackReference { get; set; }
        public string CreatePack { get; set; }
    }
}
