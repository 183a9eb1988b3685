/*
 * Extends a data row with one material's Guid, stock length, panel type, actual board length and a
 * precut flag.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnMaterialInfoRow : IDataRow
	{
		Guid MaterialInfo_MaterialID { get; set; }
		float MaterialInfo_StockLength { get; set; }
		string MaterialInfo_PanelType { get; set; }
		float MaterialInfo_ActualBoardLength { get; set; }
		bool MaterialInfo_IsPrecut { get; set; }

	}
}
