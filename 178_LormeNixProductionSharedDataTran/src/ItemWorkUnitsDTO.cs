namespace LormeNix.ProductionShared.DataTransferObjects.WorkUnits
{
    /// <summary>
    /// Work units of an item: assembly (table) and cutting (saw).
    /// </summary>
    public class ItemWorkUnitsDTO
    {
        public WorkUnitDTO Assembly { get; set; }
        public WorkUnitDTO Cutting { get; set; }
    }

    public class WorkUnitDTO
    {
        public float Value { get; set; }
    }
}

namespace LormeNix.ProductionShared.DataTransferObjects.Details
{
    // Holder of the namespace that 287 imports and of which it uses no type.
    internal static class NamespaceMarker
    {
    }
}
