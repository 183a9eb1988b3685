using System;

namespace LormeNix.Materials.Common
{
	/// <summary>
	/// Defines the behavior of the options to extend length material scheme ReachIn*.
	/// </summary>
	[Flags]
	public enum OverLengthOptions : byte
	{
		/// <summary>
		/// Not going to consume Over Length Material.
		/// </summary>
		None = 0x0,
		/// <summary>
		/// Pick random OLM from inventory. This setting is present for compatibility. Cost doesn't care. Pricing is the same for all OLM.
		/// </summary>
		Random = 0x1,
		/// <summary>
		/// Use for pricing and inventory calculations.
		/// </summary>
		PricingAndInventory = 0x2,
		/// <summary>
		/// Use for pricing only.
		/// </summary>
		PricingOnly = 0x4,
		/// <summary>
		/// Cycle to next material if not found OLM in inventory.
		/// </summary>
		CycleToNextMaterial = 0x8,
		/// <summary>
		/// Custom behavior. Default for compatibility with truss legacy.
		/// </summary>
		Custom = 0x10,
		/// <summary>
		/// The length entry of a cost list that stands for over lengths, and one of a standard stock length.
		/// </summary>
		OverLength = 0x20,
		StandardLength = 0x40,
		// The over-length choices the materials API (part 159) reads.
		AllowUnstockedItem = 0x80,
	}
}
