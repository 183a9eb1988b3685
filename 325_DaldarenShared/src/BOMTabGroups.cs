namespace Daldaren.Shared
{
    /// <summary>
    /// The tabs of the bill of materials view (part 020's BomControl makes one tab per value that
    /// BomViewPresenter.AvailableTabGroups lists, titled by the value's display name): the job's
    /// materials as a whole, and the lumber, sheet goods, hardware and engineered products apart.
    /// </summary>
    /// A material names the tabs it shows on as flags (part 020's grids test them with HasFlag; every
    /// material shows on AllMaterials, which has no bit).
    [System.Flags]
    public enum BOMTabGroups
    {
        AllMaterials = 0,
        Lumber = 1,
        SheetGoods = 2,
        Hardware = 4,
        EngineeredProducts = 8
    }
}
