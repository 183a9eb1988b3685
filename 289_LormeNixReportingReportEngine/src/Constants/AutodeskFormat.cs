/*
 * Output format choices: DXF is fixed at 0 and DWG follows as 1.
 */
namespace LormeNix.Reporting.ReportEngine.Constants
{
	public enum AutodeskFormat
	{
		DXF = 0,
		DWG
	}
}
