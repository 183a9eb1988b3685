// A manager contract that no part declares, written from its callers (part 088's auto-frame manager).
namespace Daldaren.Shared
{
    /// <summary>
    /// A manager whose entities the reports sort by their own order.
    /// </summary>
    public interface IManageEntitiesWithReportSorting
    {
    }
}
