/*
 * Gives read-only maximum length and width for decking sheet tables; unlike the other row
 * contracts, it does not extend IDataRow.
 */
namespace LormeNix.Structure.Reporting.Utils
{
    public interface IReportOnDeckingSheetRow
    {
        float TableDeckingSheetMaxLength { get; }
        float TableDeckingSheetMaxWidth { get; }
    }
}
