using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Materials.Common
{
	/// <summary>
	/// Enumeration of stock length usage types.
	/// Elements are hardcoded in schema so just define enum values to match.
	/// </summary>
	/// <remarks>
	/// Note: this type doesn't seem to be used anywhere. Not to be confused with "StockLengthUsage" objects that contain type.
	/// This inconsistency is noted for future diligence.
	/// </remarks>
	[Flags]
	[PersistentlySerializable]
	public enum StockLengthUsageTypes : byte
	{
		/// <summary>
		/// Marked for persistent serialization, so the bit values are stored and must not change.
		/// </summary>
		None = 0x0,
		Precut = 0x1,
		Regular = 0x2,
		Turboweb = 0x4, 
		/// <summary>
		/// The combined names cover every mix of the three bits, so any value from 0 to 7 formats
		/// as a single name.
		/// </summary>
		PrecutRegular = Precut | Regular, 
		PrecutTurboweb = Precut | Turboweb, 
		RegularTurboweb = Regular | Turboweb, 
		PrecutRegularTurboweb = Precut | Regular | Turboweb,
		// The costing of part 328 asks for a material's stock lengths of any assigned usage.
		Assigned = Precut | Regular | Turboweb,
		// The wall member usages the materials API (part 159) ranks stock lengths by, and its piece-only and compounded forms.
		Stud = 0x8,
		Plate = 0x10,
		Noggin = 0x20,
		JustPiece = 0x40,
		CompoundedAndMin = 0x80,
	}
}
