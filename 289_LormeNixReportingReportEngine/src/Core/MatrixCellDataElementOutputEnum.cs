/*
 * Whether a matrix cell's data element is output; internal to this assembly.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
	internal enum MatrixCellDataElementOutputEnum
	{
		Output,
		NoOutput
	}
}
