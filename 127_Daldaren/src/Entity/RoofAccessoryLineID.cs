/*
 * Defines bit flags that identify roof accessory drawing lines. Attributes on each member give it
 * a localized display name, switch and colour handling, the view types it is allowed in, and its
 * linked label lines.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

using System;

using LocDisplayNameAttribute = LormeNix.DisplayProperties.LocDisplayNameAttribute;

namespace Daldaren.Entity
{
	[Flags]
	public enum RoofAccessoryLineID
	{
		/// <summary>
		/// Used in card files
		/// </summary>
		[LocDisplayName(Strings.ID.RoofAccessory)]
		[NoSwitch]
		[NoColor]
		[Obsolete]
		RectangularAccessory = 1 << 3,

		[NoSwitch]
		[LocDisplayName(Strings.ID.IJoistAccessoryFlange)]
		IJoistAccessoryFlange = 1 << 4,

		[NoSwitch]
		[LocDisplayName(Strings.ID.IJoistAccessoryWeb)]
		IJoistAccessoryWeb = 1 << 5,

		/// <summary>
		/// RoofAccessory is 16 | 32 | 128 = 176, so it contains both I-joist accessory bits, and a
		/// test such as (value &amp; IJoistAccessoryWeb) != 0 is true for it. Its slave list refers
		/// to RoofAccessoryLabel by name as a string, so keep that string in step if the member is
		/// renamed.
		/// </summary>
		[LocDisplayName(Strings.ID.RoofAccessoryGroup)]
		[ValidViewType(ViewType.Truss2D |
						ViewType.Common2D |
						ViewType.Unfolded |
						ViewType.Cutting2D)]
		[SlaveLineIDs(typeof(RoofAccessoryLineID),
						new[] { "RoofAccessoryLabel" })]
		RoofAccessory = IJoistAccessoryFlange | IJoistAccessoryWeb | 1 << 7,

		[LocDisplayName(Strings.ID.RoofAccessoryLabel)]
		[SwitchCategory(SwitchCategory.MemberDetails, SwitchSubCategory.RoofBeam)]
		[ValidViewType(ViewType.Common2D)]
		RoofAccessoryLabel = 1 << 6
	}
}
