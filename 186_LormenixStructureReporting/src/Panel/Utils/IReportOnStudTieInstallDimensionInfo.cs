/*
 * Extends the stud tie row contract with one float install dimension.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnStudTieInstallDimensionInfo : IReportOnStudTieInfo, IDataRow
	{
		float StudTieInstallDimension { set; get; }
	}
}
