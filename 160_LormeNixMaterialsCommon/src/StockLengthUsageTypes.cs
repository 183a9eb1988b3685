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
		// The plies of a laminated member are costed from regular stock (part 328's costing).
		Laminated = Regular,
		// The wall member usages the materials API (part 159) ranks stock lengths by, and its piece-only and compounded forms.
		Stud = 0x8,
		Plate = 0x10,
		Noggin = 0x20,
		JustPiece = 0x40,
		CompoundedAndMin = 0x80,
		// Part 139's costing: truss and wall members, plastic gussets among them, are priced from regular
		// stock (the over- and random-length entries of part 162 are regular; every bit is taken).
		MemberStockLength = Regular,
		PlasticGusset = Regular,
		// Part 266's cloud export prices timber, EWP and metal webs per stock length: regular stock.
		NominalStockLength = Regular,
		// Part 314 prices posts and adjustable columns, cut to any length, from stock of any assigned usage.
		VariableLength = Assigned,
		// The material service's names (part 135): lumber costs on the warehouse's regular stock lengths, other material on any.
		LumberWarehouse = Regular,
		OtherMaterial = Assigned,
		// The projects shell's names (part 182). A standard stock length, and the chord and stringer
		// stock a custom length is cut from, are regular stock; costs per lineal or board foot are on
		// regular stock, costs each on precut pieces; rounding an actual measurement to a stock
		// length takes stock of any assigned usage.
		Standard = Regular,
		CustomChord = Regular,
		Stringer = Regular,
		Lf = Regular,
		BdFt = Regular,
		Each = Precut,
		ActualMeasurement = Assigned,
		// Part 186's names: the costing that includes a material's stock lengths, and estimating,
		// take stock of any assigned usage.
		Include = Assigned,
		Estimating = Assigned
	}
}
