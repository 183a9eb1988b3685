/*
 * Declares sheathing fastener costing row values over IDataRow: a whole-number quantity, a
 * material name, a float price each, a flag for costing data in the row, and a loose-fastener
 * flag.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public interface IReportOnSheathingFastenerCosting : IDataRow
    {
		int FastenerCosting_Quantity { set; get; }
		string FastenerCosting_MaterialName { set; get; }
		float FastenerCosting_PriceEach { set; get; }
		bool RowContainsSheathingFastenerCostingInfo { set; get; }
        bool FastenerCosting_IsLooseFasteners { set; get; }
	}
}
