/*
 * Outcome of an export: success, whether the item is new, and the sales item's id and reference.
 */
namespace LormeNix.Integration.Nimbus.Models
{
    public class ExportResult
    {
        public bool IsNew { get; set; }
        public bool Success { get; set; }
        public long SalesItemId { get; internal set; }
        public string SalesItemReference { get; internal set; }
    }
}
