using System.Linq;

namespace LormeNix.MaterialManagement.BusinessEntities.SecurityLogic
{
    /// <summary>
    /// Its single member, Materials, is 0.
    /// </summary>
    public enum MaterialFunctionalArea
    {
        Materials // Functional Area
    }

    /// <summary>
    /// Values are implied by position, 0-8. Reordering or inserting members renumbers every member
    /// after the change.
    /// </summary>
    public enum MaterialPermission
    {
        UserDefinedMaterialCategory, // Material Server
        InventoryAssignment, // Inventory
        ApplicationCategorySetup, // Material Server (Moved from MS)
        MaterialListSetup, //Material Server (Moved from MS)
        MaterialCosting, // Material Server (Moved from MS)
        SubstitutionSchemes, // Material Server (Moved from MS)
        MaterialDefaults, // Material Server (Modified behavior)
        ConsumptionRules, // Material Server (Moved from MS and Depricated)
        MaterialPartCodes, // Material Server (New)
    }
}
