/*
 * Where a subreport comes from: external, database, a block instance, or unknown.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    internal enum SubreportSourceEnum
    {
        External,
        Database,
        BlockInstance,
        Unknown
    }
}
