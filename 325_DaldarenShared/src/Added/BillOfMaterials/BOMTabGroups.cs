namespace Daldaren.Shared
{
    /// <summary>
    /// The tabs of the bill of materials view (part 020's BomControl makes one tab per value that
    /// BomViewPresenter.AvailableTabGroups lists, titled by the value's display name): the job's
    /// materials as a whole, and the lumber, sheet goods, hardware and engineered products apart.
    /// </summary>
    public enum BOMTabGroups
    {
        AllMaterials,
        Lumber,
        SheetGoods,
        Hardware,
        EngineeredProducts
    }
}
