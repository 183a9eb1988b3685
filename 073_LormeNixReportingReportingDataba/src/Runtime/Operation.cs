/*
 * Names the single action a command line can select; Unknown means none was chosen.
 */
namespace LormeNix.Reporting.ReportingDatabaseTool.Runtime
{
	internal enum Operation
	{
		Unknown,
		Query,
		Install,
		Merge,
		Clean,
		Export,
		FindFilteredGroups,
		FindNonReportingAssociations,
	}
}
