/*
 * Layout choices numbered 0 to 2, so SingleColumn is the default value.
 */
namespace LormeNix.Reporting.ReportEngine.Constants
{
	public enum AutodeskLayout
	{
		SingleColumn = 0,
		SingleRow,
		Grid
	}
}
