/*
 * Read-only bottom-plate row for one wall: outline points, whether top and bottom plates connect,
 * a wall label and its location, orientation, and the wall and row objects.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.Interfaces;
using System.Windows;

namespace LormeNix.Structure.Reporting.Panel.Elevation
{
	public interface IBottomPlateViewDataRow
	{
		Point[] BottomPoints { get; }
		bool IsTopPlateConnected { get; }
		bool IsBottomPlateConnected { get; }
		object PartTypeEnum { get; }
		string BottomPlateWallLabel { get; }
		Point BottomPlateWallLabelLocation { get; }
		bool MemberIsVertical { get; }
		string WallName { get; }
		string PanelUniqueID { get; }
		IDataRow ThisRow { get; }
		object WallObj { get; }
	}
}
