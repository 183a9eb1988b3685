namespace LormeNix.Materials.Helpers
{
    /// <summary>
    /// The grids of the general hardware category.
    /// </summary>
    public enum V_GeneralHardwareCategory
    {
        AggregateGrid,
        ApplicationGrid,
        CommercialGrid,
        InventoryGrid,
        PartCodeGrid
    }
}
