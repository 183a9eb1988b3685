/*
 * Describes one floor-panel row: the label and the level (name and Guid) can be set, while
 * sheathing, spacing, weight, area and the panel object are read-only.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.DataSets.Utils
{
	public interface IFloorPanelViewDataRow
	{
		object Portal { get; }
		string Label { get; set; }
		string Level { get; set; }
		Guid LevelID { get; set; }
		string Sheathing { get; }
		float Spacing { get; }
		IDataRow ThisRow { get; }
		object PanelObj { get; }
		float Weight { get; }
		string PanelUniqueID { get; set; }

		float PanelArea { get; }
	}
}
