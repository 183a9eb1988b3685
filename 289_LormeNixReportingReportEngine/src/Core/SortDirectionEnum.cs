/*
 * Sort direction; Ascending is zero, so an unset value reads as Ascending.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum SortDirectionEnum
    {
        Ascending = 0,
        Descending
    }
}
