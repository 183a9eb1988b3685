/*
 * Root of the XML export. A header is followed by AVOLine and WorkOrderLine elements, and each
 * list item is written directly under the root with no wrapping list element.
 */
using LormeNix.Foundation.Utilities.Serialization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Production.ERPExport.ERPExportManager
{
    [PersistentlySerializable]
    public class WorkOrder
    {
        public WorkOrderHeader WorkOrderHeader { get; set; }

        [XmlElement("AVOLine")]
        public List<AVOLine> AVOLine { get; set; }

        [XmlElement("WorkOrderLine")]
        public List<WorkOrderLine> WorkOrderLines { get; set; }
    }
}
