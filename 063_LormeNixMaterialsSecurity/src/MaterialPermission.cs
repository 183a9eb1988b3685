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
        // The names the materials screens (part 067) ask by, each for the area its screen configures.
        ConfigureUserMaterialCategory = UserDefinedMaterialCategory,
        ConfigureInventory = InventoryAssignment, InventoryRaw = InventoryAssignment, Read = InventoryAssignment,
        ConfigureApplicationCategory = ApplicationCategorySetup,
        ConfigureMaterialListDefault = MaterialListSetup, MaterialList = MaterialListSetup, EngineeringMaterialList = MaterialListSetup,
        ConfigureFacilityMaterialCosts = MaterialCosting, AllowEditMaterials = MaterialCosting, AllowEditCommercial = MaterialCosting, AllowEditCustomization = MaterialCosting,
        ConfigureMaterialSubstitution = SubstitutionSchemes,
        ConfigureMasDefaults = MaterialDefaults,
        ConfigureRoundingWastage = ConsumptionRules,
        ConfigureFacilityPartCodes = MaterialPartCodes, UDMDetailed = MaterialPartCodes,
        None
    }
}
