using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using LormeNix.Settings;
using Daldaren.Shared;
using Daldaren.Entity;

using System;

using LocDisplayNameAttribute = LormeNix.DisplayProperties.LocDisplayNameAttribute;

namespace Daldaren.Entity
{
	// Namespace Daldaren.Configuration would hide the settings' Configuration here.
	using Configuration = LormeNix.Settings.Configuration;

	/// <summary>
	/// The four side bits are 1 to 8, and the two supporting and structural kinds include all four.
	/// A test for one side bit therefore also matches both of them. Slave links are names held as
	/// strings.
	/// </summary>
	[Flags]
	public enum RoofFasciaLineID
	{
		[NoSwitch]
		[NoColor]
		FasciaStart = 1 << 0 ,

		[NoSwitch]
		[NoColor]
		FasciaRight = 1 << 1 ,

		[NoSwitch]
		[NoColor]
		FasciaEnd = 1 << 2 ,

		[NoSwitch]
		[NoColor]
		FasciaLeft = 1 << 3 ,

		/// <summary>
		/// Value is 8 | 2 = 10. This is a combination for masking and does not count as a separate
		/// line kind.
		/// </summary>
		[NoSwitch]
		[NoColor]
		FasciaSides = FasciaLeft | FasciaRight ,

		/// <summary>
		/// Value is 1 | 4 = 5.
		/// </summary>
		[NoSwitch]
		[NoColor]
		FasciaEnds = FasciaStart | FasciaEnd ,

		/// <summary>
		/// Used within the 3D and 2D Operation Dialog.
		/// </summary>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofFasciaLineID), new string[] { "SupportingRoofFasciaLabel", "SupportingRoofFasciaDesignTag" })]
		[LocDisplayName(Strings.ID.SupportingRoofFascia)]
		[ValidViewType(ViewType.Truss2D |
						ViewType.Common2D |
						ViewType.Unfolded |
						ViewType.Cutting2D)]
		SupportingRoofFascia = FasciaLeft | FasciaRight | FasciaStart | FasciaEnd | 1 << 4 ,

		/// <summary>
		/// Used within the 3D and 2D Operation Dialog.
		/// </summary>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofFasciaLineID), new string[] { "StructuralRoofFasciaLabel", "StructuralRoofFasciaDesignTag" })]
		[LocDisplayName(Strings.ID.StructuralRoofFascia)]
		[ValidViewType(ViewType.Truss2D |
						ViewType.Common2D |
						ViewType.Unfolded |
						ViewType.Cutting2D)]
		StructuralRoofFascia = FasciaSides | FasciaEnds | 1 << 5 ,

		/// <summary>
		/// Used within the 3D and 2D Operation Dialog.
		/// </summary>
		/// <remarks>
		/// Labels for the beams.  
		/// Only displayed when a single line is used.
		/// </remarks>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		[LocDisplayName(Strings.ID.SupportingRoofFasciaLabelID)]
		SupportingRoofFasciaLabel = 1 << 6 ,

		/// <summary>
		/// Only the single bit 128 is set here, with no parent bit, so a check against a fascia
		/// kind never matches this label.
		/// </summary>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		[LocDisplayName(Strings.ID.StructuralRoofFasciaLabel)] 
		StructuralRoofFasciaLabel = 1 << 7 ,

		/// <summary>
		/// Off by default and shown only in Common2D. The string entry in the slave list of
		/// SupportingRoofFascia must keep matching this member name.
		/// </summary>
		[NoColor]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchOffByDefault]
		[LocDisplayName(Strings.ID.SupportingRoofFasciaDesignTagID)]
		[ValidViewType(ViewType.Common2D)]
		[SwitchCategory(SwitchCategory.PrintOptions, SwitchSubCategory.RoofBeam)]
		SupportingRoofFasciaDesignTag = 1 << 8 ,

		[NoColor]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchOffByDefault]
		[LocDisplayName(Strings.ID.StructuralRoofFasciaDesignTag)]
		[ValidViewType(ViewType.Common2D)]
		[SwitchCategory(SwitchCategory.PrintOptions, SwitchSubCategory.RoofBeam)]
		StructuralRoofFasciaDesignTag = 1 << 9 ,

		/// <summary>
		/// Used within the 3D and 2D Operation Dialog.
		/// </summary>
		/// <remarks>
		/// Labels for the beams.  
		/// Only displayed when a single line is used.
		/// </remarks>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[LocDisplayName(Strings.ID.OutlookerSupportingRoofFasciaLabel)]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		OutlookerSupportingRoofFasciaLabel = 1 << 10 ,

		/// <summary>
		/// Used within the 3D and 2D Operation Dialog.
		/// </summary>
		/// <remarks>
		/// Labels for the beams.  
		/// Only displayed when a single line is used.
		/// </remarks>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[LocDisplayName(Strings.ID.OutlookerStructuralRoofFasciaLabel)]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		OutlookerStructuralRoofFasciaLabel = 1 << 11 ,

		// Part 004's (obsolete) outlooker fascia names its two label lines so.
		OutlookerEdgeFasciaStruct = OutlookerStructuralRoofFasciaLabel ,
		OutlookerEdgeFasciaSupport = OutlookerSupportingRoofFasciaLabel ,
	}
}
