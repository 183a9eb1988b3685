using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

// The settings tables a plan view material list hands to its report beside its data lines (part 186's
// plan view material list and material information queries read them): no part holds them, written
// from those readers.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The plan view material list's pricing settings: how unit and total prices are shown (by cost or
    /// by price); null hides that price column.
    /// </summary>
    public class PrintListsParamsTable : IReportTable
    {
        public CostingType? ShowUnitPrices { get; set; }

        public CostingType? ShowTotalPrices { get; set; }
    }

    /// <summary>
    /// One level of a plan view material list and the place it sorts in (each level name once).
    /// </summary>
    public class PrintListsLevelTable : IReportTable
    {
        public string Level { get; set; }

        public int SortNumber { get; set; }
    }
}
