using System;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An enumeration indicating what the usage of a truss type or object is with regards to a building.
	/// </summary>
	public enum EntityTypeUsageCategory
	{
		/// <summary>
		/// A entity of this type is of unknown usage.
		/// </summary>
		[NameTag("UC_Unknown")]
		Unknown = 0x0000,
		/// <summary>
		/// A entity of this type is used in the roof of a building.
		/// </summary>
		[NameTag("UC_Roof")]
		Roof = 0x0001,
		/// <summary>
		/// A entity of this type is used in the floors of a building.
		/// </summary>
		[NameTag("UC_Floor")]
		Floor = 0x0002,
		/// <summary>
		/// A entity of this type is used in the attic of a building.
		/// </summary>
		[NameTag("UC_Attic")]
		// A warning, not an error: the North American truss helper (part 189) still maps attic trusses to the attic region.
		[Obsolete("The 'Attic' Usage Category is obsolete and should not be used.  Use 'Roof' instead.")]
		Attic = 0x0003,
		/// <summary>
		/// A entity of this type is used in the walls of a building.
		/// </summary>
		[NameTag("UC_Wall")]
		Wall = 0x0004,
		// Usages of the material sub groups whose defaults the material schemes check (part 105).
		[NameTag("UC_Dependent")]
		Dependent = 0x0005,
		[NameTag("UC_Required")]
		Required = 0x0006,
		// The truss sub groups whose lumber defaults the older materials API (part 079) fills.
		[NameTag("UC_Girder")]
		Girder = 0x0007,
		[NameTag("UC_Truss")]
		Truss = 0x0008,
		// The generic member types' group of the length rounding screen, and the element usage the
		// materials program's truss material defaults open at (part 067).
		[NameTag("UC_Generic")]
		Generic = 0x0009,
		[NameTag("UC_Element")]
		ELEMENT = 0x000A,
		// The component types the truss build type filter lists (part 329).
		[NameTag("UC_Component")]
		Component = 0x000B
	}
}
