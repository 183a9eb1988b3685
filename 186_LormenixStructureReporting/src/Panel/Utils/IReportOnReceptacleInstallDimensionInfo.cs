/*
 * Extends the receptacle row contract with install location and height as floats and the wall side
 * as a string, so implementers also supply every receptacle property.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public interface IReportOnReceptacleInstallDimensionInfo : IReportOnReceptacleInfo, IDataRow
	{
		float ReceptacleInstallLocation { set; get; }
		float ReceptacleInstallHeight { set; get; }
		string ReceptacleWallSide { set; get; }
	}
}
