using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace Daldaren.SuiteHelpers
{
    /// <summary>
    /// Manages the creation of the IMaterialCostWastageSelection
    /// </summary>
    public static class MaterialCostWastageSelectionFactory
    {
        /// <summary>
        /// Gets an empty cost wastage selection.
        /// </summary>
        public static IMaterialCostWastageSelection EmptyCostWastageSelection
        {
            // A new instance on every read. Its scheme id is always Guid.Empty.
            get { return new CostWastageSelection(); }
        }

        /// <summary>
        /// Implementation of interface
        /// </summary>
        class CostWastageSelection : IMaterialCostWastageSelection
        {
            Guid IMaterialCostWastageSelection.GetCostWastageSchemeId()
            {
                return Guid.Empty;
            }
        }
        
    }
}
