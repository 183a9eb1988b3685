/*
 * Extends the bottom-plate row with elevation points, label placement and sheathing flags.
 * LabelLineSegment, LabelLocation and RowContainsSheathingInfo are the only members a caller can
 * set.
 */
using System.CodeDom;
using System.Windows;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.Interfaces;

namespace LormeNix.Structure.Reporting.Panel.Elevation
{
	public interface IElevationViewDataRow : IBottomPlateViewDataRow
	{
		Point[] ElevationPoints { get; }
		Point[] LabelLineSegment { get; set; }
		Point[] LabelLocation { get; set; }
		bool RowContainsSheathingInfo { get; set; }
		bool SheathingSheetFull { get; }
		string PartLabel { get; }
		object Portal { get; }
		object MeasureCrippleFrom { get; }
		bool IsElevationHatched { get; }

	}
}
