/*
 * Kinds of sheet material. LocDisplayName tags each one with the Strings.ID of its localized name.
 * Values come from declaration order, from Plywood = 0 to InsulatedSheathing = 15.
 */
using LormeNix.DisplayProperties;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Materials
{
	public enum SheetMaterialType
	{
		[LocDisplayName(Strings.ID.SheetMaterialType_Plywood)]
		Plywood,
		[LocDisplayName(Strings.ID.SheetMaterialType_OSB)]
		OSB,
		[LocDisplayName(Strings.ID.SheetMaterialType_Waferboard)]
		Waferboard,
		[LocDisplayName(Strings.ID.SheetMaterialType_CompPly)]
		CompPly,
		[LocDisplayName(Strings.ID.SheetMaterialType_Gypsum)]
		Gypsum,
		[LocDisplayName(Strings.ID.SheetMaterialType_OSB2)]
		OSB2,
		[LocDisplayName(Strings.ID.SheetMaterialType_OSB3)]
		OSB3,
		[LocDisplayName(Strings.ID.SheetMaterialType_OSB4)]
		OSB4,
		[LocDisplayName(Strings.ID.SheetMaterialType_P4)]
		P4,
		[LocDisplayName(Strings.ID.SheetMaterialType_P5)]
		P5,
		[LocDisplayName(Strings.ID.SheetMaterialType_Chipboard)]
		Chipboard,
		/// <summary>
		/// None is 11, not 0, so an unset field defaults to Plywood rather than None.
		/// </summary>
		[LocDisplayName(Strings.ID.SheetMaterialType_None)]
		None,
		[LocDisplayName(Strings.ID.SheetMaterialType_Other)]
		Other,
		/// <summary>
		/// The members after Other continue the count at 13 to 15; adding a member mid-list would
		/// shift every later value.
		/// </summary>
		[LocDisplayName(Strings.ID.SheetMaterialType_EnhancedOrientedStrandBoard)]
		EnhancedOrientedStrandBoard,
		[LocDisplayName(Strings.ID.SheetMaterialType_WoodSheathingWithMoistureBarrier)]
		WoodSheathingWithMoistureBarrier,
		[LocDisplayName(Strings.ID.SheetMaterialType_InsulatedSheathing)]
		InsulatedSheathing
	}
}
