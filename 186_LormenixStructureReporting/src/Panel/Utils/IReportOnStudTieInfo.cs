/*
 * Declares stud tie row values over IDataRow; IsStudTie is the only bool, while the
 * automatic-generation setting is held as a string.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnStudTieInfo : IDataRow
	{
		bool IsStudTie { set; get; }
		string StudTieGenerateAutomatic { set; get; }
		float StudTieSpacing { set; get; }
		string StudTieMaterial { set; get; }
		int StudTieQuantity { set; get; }
		string StudTieAttachment { set; get; }
		string StudTieElevationLocation { set; get; }
	}
}
