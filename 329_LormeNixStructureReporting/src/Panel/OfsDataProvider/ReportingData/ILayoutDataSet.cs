/*
 * Decides whether a named field is compared, given whether the job is new.
 */
namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.ReportingData
{
	internal interface ILayoutDataSet
	{
		bool ShouldFieldBeCompared(string fieldName, bool newJob);
	}
}
