/*
 * How a query command is read: plain text, a stored procedure, or a direct table.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
	internal enum QueryCommandTypeEnum
	{
		Text,
		StoredProcedure,
		TableDirect
	}
}
