using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Entity;

using System;

using LocDisplayNameAttribute = LormeNix.DisplayProperties.LocDisplayNameAttribute;

namespace Daldaren.Entity
{
	// Namespace Daldaren.Configuration would hide the settings' Configuration here.
	using Configuration = LormeNix.Settings.Configuration;

	/// <summary>
	/// Each label adds bit 8 (RoofBeamLabel) and each design tag adds bit 13 (RoofBeamDesignTag),
	/// so a check against the parent bit matches every child of that kind. Bits 4 to 20 are used.
	/// </summary>
	[Flags]
	public enum RoofBeamLineID
	{
		#region MDF Beam Types

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamStandard)]
		[DynamicConfigNoColor((Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofBeamLineID), new string[] { "StandardLabel", "StandardDesignTag" })]
		RoofBeamStandard = 1 << 4,

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamRidge)]
		[DynamicConfigNoColor((Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofBeamLineID), new string[] { "RidgeLabel", "RidgeDesignTag" })]
		RoofBeamRidge = 1 << 5,

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamHip)]
		[DynamicConfigNoColor((Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofBeamLineID), new string[] { "HipLabel", "HipDesignTag" })]
		RoofBeamHip = 1 << 6,

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamValley)]
		[DynamicConfigNoColor((Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofBeamLineID), new string[] { "ValleyLabel", "ValleyDesignTag" })]
		RoofBeamValley = 1 << 7,

		#region Single Line Version

		/// <summary>
		/// Used within the 3D and 2D Operation Dialog.
		/// </summary>
		/// <remarks>
		/// Labels for the beams.  
		/// Only displayed when a single line is used.
		/// </remarks>
		[LocDisplayName(Strings.ID.RoofBeamLabel)]
		[NoColor]
		[SlaveLineIDs(typeof(RoofBeamLineID), new string[] { "StandardLabel", "HipLabel", "ValleyLabel", "RidgeLabel", "PlaneEdgeLabel" })]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		RoofBeamLabel = 1 << 8,

		#endregion

		#region Multiline

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamStandardLabel)]
		[NoSwitch]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		StandardLabel = RoofBeamLabel | 1 << 12,

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamRidgeLabel)]
		[NoSwitch]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		RidgeLabel = RoofBeamLabel | 1 << 9,

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamHipLabel)]
		[NoSwitch]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		HipLabel = RoofBeamLabel | 1 << 10,

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamValleyLabel)]
		[NoSwitch]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		ValleyLabel = RoofBeamLabel | 1 << 11,

		#endregion

		#endregion

		/// <summary>
		/// Used within the 2D Print Design Tags Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamDesignTag)]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[NoColor]
		[SwitchOffByDefault]
		[ValidViewType(ViewType.Common2D)]
		[SlaveLineIDs(typeof(RoofBeamLineID), new string[] { "StandardDesignTag", "HipDesignTag", "ValleyDesignTag", "RidgeDesignTag", "PlaneEdgeDesignTag" })]
		[SwitchCategory(SwitchCategory.PrintOptions, SwitchSubCategory.RoofBeam)]
		RoofBeamDesignTag = 1 << 13,

		/// <summary>
		/// Value is 8192 | 16384 = 24576. Child tags are listed by name in the slave lists of
		/// RoofBeamDesignTag and of the matching beam type, so a rename must also change those
		/// strings.
		/// </summary>
		[NoSwitch]
		[NoColor]
		HipDesignTag = RoofBeamDesignTag | (1 << 14),

		/// <summary>
		/// Value is 8192 | 32768 = 40960. Like the other child tags, it has no switch of its own
		/// and is named by string in the slave lists.
		/// </summary>
		[NoSwitch]
		[NoColor]
		ValleyDesignTag = RoofBeamDesignTag | (1 << 15),

		/// <summary>
		/// Value is 8192 | 65536 = 73728.
		/// </summary>
		[NoSwitch]
		[NoColor]
		StandardDesignTag = RoofBeamDesignTag | (1 << 16),

		/// <summary>
		/// Value is 131072 | 8192 = 139264. The operand order makes no difference to the value.
		/// </summary>
		[NoSwitch]
		[NoColor]
        RidgeDesignTag = (1 << 17) | RoofBeamDesignTag,

		/// <summary>
		/// Used within the 3D Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofBeamPlaneEdge)]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofBeamLineID), new string[] { "PlaneEdgeLabel", "PlaneEdgeDesignTag" })]
		RoofBeamPlaneEdge = 1 << 18,

		/// <summary>
		/// Used within the 3D and 2D Operation Dialog.
		/// </summary>
		/// <remarks>
		/// Labels for the beams.  
		/// Only displayed when a single line is used.
		/// </remarks>
		[NoSwitch]
		[LocDisplayName(Strings.ID.RoofBeamPlaneEdgeLabel)]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		PlaneEdgeLabel = RoofBeamLabel | 1 << 19,

		/// <summary>
		/// Value is 1048576 | 8192 = 1056768. It is named as a string in the slave lists of
		/// RoofBeamPlaneEdge and RoofBeamDesignTag.
		/// </summary>
		[NoSwitch]
		[NoColor]
		PlaneEdgeDesignTag = (1 << 20) | RoofBeamDesignTag
	}
}
