using LormeNix.Administration.Resources;
using System.Resources;

namespace LormeNix.Administration.BusinessEntities.Scheduling
{
	/// <summary>
	/// The type of units used to calculate a fabrication item's unit size.
	/// </summary>
	public enum SchedulingUnitType
	{
		/// <summary>
		/// No Scheduling Unit Type
		/// </summary>
		None = 0,
		/// <summary>
		/// The unit size is calculated based on the total sell price of the items.
		/// </summary>
		SellPrice,
		/// <summary>
		/// The unit size is calculated based on the total board footage of the items.
		/// </summary>
		BoardFoot,
		/// <summary>
		/// The unit size is calculated based on the total linear footage of the items.
		/// </summary>
		LinearFoot,
		/// <summary>
		/// The unit size is calculated based on the total work units as defined in the labor categories of the items.
		/// </summary>
		WorkUnits,
		/// <summary>
		/// The unit size is calculated based on the total lumber pieces of the items.
		/// </summary>
		LumberPieces,
		/// <summary>
		/// The unit size is calculated based on a formula.
		/// </summary>
		Formula,
		/// <summary>
		/// Custom unit size.
		/// </summary>
		Custom,
		/// <summary>
		/// The unit size is calculated based on the total contract price of the items.
		/// </summary>
		ContractPrice,
		/// <summary>
		/// The unit size is calculated based on the total pre tax subtotal of the items.
		/// </summary>
		PretaxSubtotal,
		/// <summary>
		/// The unit size is calculated based on the total price of the items.
		/// </summary>
		TotalPrice,
		/// <summary>
		/// The unit size is calculated based on the price of the items.
		/// </summary>
		Price,
        /// <summary>
		/// The unit size is calculated based on the plate weight of the items.
		/// </summary>
		PlateWeight,
		/// <summary>
		/// Units and cost are calculated from the items with their pieces (part 180's item
		/// controller loads the pieces for it); appended.
		/// </summary>
		CalculateUnitsAndCost,
		// The unit kinds the calendar screens (part 135) name that have none above, appended; then the names they read for kinds above.
		Constant,
		CustomNumberOfUnits,
		Plates,
		PricingTypes,
		WIPStockDetail,
		WorkStationWithFormula,
	}
}
