/*
 * Declares the receptacle row contract over IDataRow: part code, material, attachment, type name
 * and display name, plus a shift-to-nearest-member flag and its float tolerance.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnReceptacleInfo : IDataRow
	{
		string ReceptacleInfo_PartCode { set; get; }
		string ReceptacleInfo_Material { set; get; }
		string ReceptacleInfo_Attachment { set; get; }
		string ReceptacleInfo_PartTypeName { set; get; }
		string ReceptacleInfo_PartTypeDisplayName { set; get; }
		/// <summary>
		/// The flag and the tolerance are independent properties, so each one is set on its own.
		/// </summary>
		bool ReceptacleInfo_ShiftToNearestMember { set; get; }
		float ReceptacleInfo_ShiftTolerance { set; get; }
	}
}
