/*
 * Declares general sheathing fastener row values over IDataRow: material, layer, field and edge
 * spacing, perimeter rows, end gap and zone, with flags for general data in the row and loose
 * fasteners.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    #region IReportOnSheathingFastenerGeneral Interface

    public interface IReportOnSheathingFastenerGeneral : IDataRow
	{
        string FastenerGeneral_MaterialName { set; get; }
		string FastenerGeneral_Layer { set; get; }
		float FastenerGeneral_FieldSpacing { set; get; }
		float FastenerGeneral_EdgeSpacing { set; get; }
		/// <summary>
		/// PerimeterRows is typed as a string, unlike the float spacing and gap values, so
		/// implementers return text here.
		/// </summary>
		string FastenerGeneral_PerimeterRows { set; get; }
		float FastenerGeneral_EndGap { set; get; }
		string FastenerGeneral_ZoneName { set; get; }
		bool RowContainsSheathingFastenerGeneralInfo { set; get; }
        bool FastenerGeneral_IsLooseFasteners { set; get; }

	}
	#endregion IReportOnSheathingFastenerGeneral Interface
}
