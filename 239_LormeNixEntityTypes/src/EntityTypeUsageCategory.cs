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
		Component = 0x000B,
		// The usage categories of Management's entity types (the admin screens, part 135, name them), appended;
		// each has its name and its images in part 241's resources, as the types dialogs show every category.
		[NameTag("UC_All")]
		All = 12,
		[NameTag("UC_Business")]
		Business = 13,
		[NameTag("UC_Consumable")]
		Consumable = 14,
		[NameTag("UC_Container")]
		Container = 15,
		[NameTag("UC_Grade")]
		Grade = 16,
		[NameTag("UC_Item")]
		Item = 17,
		[NameTag("UC_Location")]
		Location = 18,
		[NameTag("UC_Material")]
		Material = 19,
		[NameTag("UC_Part")]
		Part = 20,
		[NameTag("UC_Piece")]
		Piece = 21,
		[NameTag("UC_Post")]
		Post = 22,
		[NameTag("UC_ProductLine")]
		ProductLine = 23,
		[NameTag("UC_Service")]
		Service = 24,
		[NameTag("UC_Sort")]
		Sort = 25,
		[NameTag("UC_UsageProject")]
		UsageProject = 26,
		[NameTag("UC_UsageRegister")]
		UsageRegister = 27,
		// Values of their own: the categories are read with Enum.GetValues, which repeats a shared value.
		[NameTag("UC_None")]
		None = 28,
		[NameTag("UC_Unspecified")]
		Unspecified = 29,
		// Read by the Management report data provider (part 044), appended.
		[NameTag("UC_Associative")]
		Associative = 30,
		[NameTag("UC_MultiAssociative")]
		MultiAssociative = 31
	}
}
