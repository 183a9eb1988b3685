/*
 * Legend entry arrangement: column, row or table; Column is zero.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum LegendLayoutEnum
    {
        Column = 0,
        Row,
        Table
    }
}
