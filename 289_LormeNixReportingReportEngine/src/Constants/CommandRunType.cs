/*
 * Five command run modes, numbered 0 to 4 in declaration order, so RunAndReturn is the default.
 */
namespace LormeNix.Reporting.ReportEngine.Constants
{
	public enum CommandRunType
	{
		RunAndReturn,
		RunAndWaitForIdle,
		RunAndCloseWhenIdle,
		RunAndWaitForClose,
		PrintPdfStream
	}
}
