/*
 * Four settable flags on a data row: unit by price, unit by cost, total by cost and total by
 * price.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnMaterialCosting : IDataRow
	{
		bool MaterialCosting_UnitByPrice { get; set; }
		bool MaterialCosting_UnitByCost { get; set; }
		bool MaterialCosting_TotalByCost { get; set; }
		bool MaterialCosting_TotalByPrice { get; set; }
	}
}
