/*
 * Holds one decking-sheet row: read-only references (Portal, ThisRow, DeckingSheetObj) beside
 * settable values for the sheet's ID, label, quantity, material, size and maximum size, and the
 * panel, floor container and level it belongs to.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.DataSets.Utils
{
	public interface IDeckingSheetViewDataRow
	{
		object Portal { get; }
		IDataRow ThisRow { get; }
		object DeckingSheetObj { get; }
		string DeckingSheetUniqueID { get; set; }
		string Label { get; set; }
		short Quantity { get; set; }
		string Material { get; set; }
		float PolygonWidth { get; set; }
		float PolygonLength { get; set; }
		string PanelLabel { get; set; }
		Guid PanelID { get; set; }
		string FloorContainerLabel { get; set; }
		Guid FloorContainerID { get; set; }
		string Level { get; set; }
		Guid LevelID { get; set; }
		float DeckingSheetMaxLength { get; set; }
		float DeckingSheetMaxWidth { get; set; }

	}
}
