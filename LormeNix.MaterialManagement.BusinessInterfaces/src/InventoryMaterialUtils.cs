namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The helpers of inventory materials, which part 325's material lists import (using static)
    /// and call none of.
    /// </summary>
    public static class InventoryMaterialUtils
    {
    }
}
