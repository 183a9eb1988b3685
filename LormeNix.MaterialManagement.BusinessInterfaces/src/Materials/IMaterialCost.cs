namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The cost of a material.
    /// </summary>
    public interface IMaterialCost
    {
        // What the older materials API (part 079) reads of a cost: the material, the cost and
        // price, and whether it is used for costing and stocked.
        IMaterial Material { get; }

        float Cost { get; }

        float Price { get; }

        bool IsUsedForCosting { get; }

        bool IsStocked { get; }

        /// <summary>
        /// The unit kind the cost is given per, as the older materials API (part 079) converts it.
        /// </summary>
        LormeNix.Materials.Common.CostingUnitBaseType BasedUnitsType { get; }
    }
}
