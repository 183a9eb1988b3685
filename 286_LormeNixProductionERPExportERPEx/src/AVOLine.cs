/*
 * Plain data record for one AVOLine element of a work order; UnitCost reuses the Quantity type, so
 * its unit code is written as an attribute.
 */
namespace LormeNix.Production.ERPExport.ERPExportManager
{
    public class AVOLine
    {
        public string Name { get; set; }
        public string OptionName { get; set; }
        public string ProcessBasedOn { get; set; }
        public decimal FixedProcessCost { get; set; }
        public string SupplierCode { get; set; }
        public Quantity UnitCost { get; set; }
        public decimal FixedQuantity { get; set; }
        public int ProductionTime { get; set; }
    }
}
