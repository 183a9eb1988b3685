namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// 
    /// Defines the Breakdown Source type for costing.
    /// 
    public enum ItemCostBreakDownSourceType
    {
        /// <summary>
        /// Implicit values from 0; append new sources at the end.
        /// </summary>
        CalculationFromScheme,
        UserAddedCalculation,
        ManualLaborCostAdjustmentCalculation,
        CalculationFromSchemeEdited,
        None,
        User
    }    
}
