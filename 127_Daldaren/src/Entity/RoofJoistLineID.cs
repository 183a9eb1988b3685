/*
 * Defines bit flags for roof joist drawing lines: two joist kinds that share the JoistWeb bit, a
 * label line and a print design tag line. Attributes give each member its localized name and
 * allowed views. For the MDF, MDF_OL and MDx configurations, they also give dynamic switch and
 * colour settings.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

using System;

using LocDisplayNameAttribute = LormeNix.DisplayProperties.LocDisplayNameAttribute;
using LormeNix.Settings;

namespace Daldaren.Entity
{
	// Namespace Daldaren.Configuration would hide the settings' Configuration here.
	using Configuration = LormeNix.Settings.Configuration;

	[Flags]
	public enum RoofJoistLineID
	{
		/// <summary>
		/// IJoist is 32 | 128 = 160, so it includes JoistWeb. JoistWeb can be declared further down
		/// because a C# enum member may reference any other member of the same enum. Both joist
		/// kinds list the same two slave lines by member name.
		/// </summary>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofJoistLineID), new string[] { "RoofJoistLabel", "RoofJoistDesignTag" })]
		[ValidViewType(ViewType.Common2D | ViewType.Truss2D | ViewType.Unfolded)]
		[LocDisplayName(Strings.ID.IJoist)]
		IJoist = JoistWeb | 1 << 7,

		/// <summary>
		/// RectangularJoist is 32 | 256 = 288. It shares only the JoistWeb bit with IJoist, so
		/// masking with JoistWeb matches both joist kinds.
		/// </summary>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[SlaveLineIDs(typeof(RoofJoistLineID), new string[] { "RoofJoistLabel", "RoofJoistDesignTag" })]
		[ValidViewType(ViewType.Common2D | ViewType.Truss2D | ViewType.Unfolded)]
		[LocDisplayName(Strings.ID.RectangularJoist)]
		RectangularJoist = JoistWeb | 1 << 8,

		/// <summary>
		/// Used within the 2D Operation Dialog.
		/// </summary>
		/// <remarks>
		/// Labels for the beams.  
		/// </remarks>
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[LocDisplayName(Strings.ID.RoofJoistLabel)]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		[ValidViewType(ViewType.Common2D)]
		RoofJoistLabel = 1 << 9,

		/// <summary>
		/// Only JoistWeb carries NoSwitch in this enum. Its bit 32 is also set in IJoist and
		/// RectangularJoist, so changing its value changes both of theirs.
		/// </summary>
		[NoSwitch]
		[DynamicConfigNoColor( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[LocDisplayName(Strings.ID.JoistWeb)]
		JoistWeb = 1 << 5,

		/// <summary>
		/// Used within the 2D Print Design Tags Operation Dialog.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofJoistDesignTag)]
		[DynamicConfigNoSwitch( (Configuration) (Configuration.MDF | Configuration.MDF_OL | Configuration.MDx))]
		[ValidViewType(ViewType.Common2D)]
		[SwitchOffByDefault]
		[NoColor]
		[SwitchCategory(SwitchCategory.PrintOptions, SwitchSubCategory.RoofBeam)]
		RoofJoistDesignTag = 1 << 10,

       
	}
}
