/*
 * Extends a data row with loose-member values: names, quantity, stock length, plain and actual
 * linear and board footage, pricing, costing method and total cost, plus sheathing footage, sheet
 * count and the LooseIsSheathing flag. RowContainsLooseInfo flags whether the row holds this data.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnLooseMembersRow : IDataRow
	{
		string LooseMaterialName { get; set; }
		string LooseEntityName { get; set; }
		string OriginalMaterialName { get; set; }
		int LooseTotalQuantity { get; set; }
		float LooseStockLength { get; set; }
		float LooseLinearFootage { get; set; }
		float LooseBoardFootage { get; set; }
		float LoosePriceEach { get; set; }
		float LooseUnitPrice { get; set; }
		string LooseCostingMethod { get; set; }
		float LooseTotalCost { get; set; }
		bool RowContainsLooseInfo { get; set; }
		float LooseActualBoardFootage { get; set; }
		float LooseActualLinearFootage { get; set; }
		float LooseSheathingBoardFootage { get; set; }
		float LooseSheathingSqFootage { get; set; }
		bool LooseIsSheathing { get; set; }
		int NumberOfSheets { get; set; }
	}
}
