namespace LormeNix.Materials.Security
{
    /// <summary>
    /// Permission areas whose current-user privileges SecurityHelper looks up per facility.
    /// </summary>
    public enum MaterialPermission
    {
        UserDefinedMaterialCategory,
        InventoryAssignment,
        ApplicationCategorySetup, MaterialListSetup, MaterialCosting,
        SubstitutionSchemes, MaterialDefaults, ConsumptionRules, MaterialPartCodes,
        // A check that asks for no area's permission (part 067).
        None
    }
}
