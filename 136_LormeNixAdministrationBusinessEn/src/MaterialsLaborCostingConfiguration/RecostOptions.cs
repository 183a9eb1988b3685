using System;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// RecostOptions
	/// </summary>
	[Flags]
	public enum RecostOptions
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		/// <summary>
		/// Reset to Company Defaults
		/// </summary>
		ResetMarginsAndMarkup = 0x1,
		/// <summary>
		/// Reset Manually Adjusted Values
		/// </summary>
		ResetManuallyAdjustedLabor = 0x2,
		/// <summary>
		/// Reset Manually Adjusted Values
		/// </summary>
		ResetManuallyAdjustedMaterials = 0x4,
		/// <summary>
		/// Do not reset any value to zero.
		/// </summary>
		DoNotResetToZero = 0x8,
		/// <summary>
		/// Recalculate the stock length to reduce wastage
		/// </summary>
		RecalculateStockLength = 0x10,
		/// <summary>
		/// Reset the manual override production method.
		/// </summary>
		ResetOverriddenProductionMethod = 0x20,

        /// <summary>
        /// Use the Manufacturing Facility as the calculation Facility src
        /// </summary>
        UseManufacturingFacility = 0x40
	}
}
