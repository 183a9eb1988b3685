/*
 * Work order header; XmlSerializer writes WorkOrderNumber under the element name ExternalWONumber
 * and Description under its own name.
 */
using LormeNix.Foundation.Utilities.Serialization;
using System.Xml.Serialization;

namespace LormeNix.Production.ERPExport.ERPExportManager
{
   [PersistentlySerializable]
    public class WorkOrderHeader
    {
        [XmlElement("ExternalWONumber")]
        public string WorkOrderNumber { get; set; }
        public string Description { get; set; }
    }
}
