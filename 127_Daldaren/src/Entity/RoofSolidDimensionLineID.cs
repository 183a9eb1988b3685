/*
 * Defines three independent bit flags for roof solid dimension lines, each limited to the
 * Cutting2D view and marked NoColor.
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
	public enum RoofSolidDimensionLineID
	{
		[NoColor]
		[LocDisplayName(Strings.ID.RoofSolidOverallHeightDim)]
		[ValidViewType(ViewType.Cutting2D)]
		OverallHeightDim = 1 << 0,

		[NoColor]
		[LocDisplayName(Strings.ID.RoofSolidOverallWidthDim)]
		[ValidViewType(ViewType.Cutting2D)]
		OverallLengthDim = 1 << 1,

		/// <summary>
		/// The values 1, 2 and 4 share no bits, so any mix stays decodable; for example,
		/// OverallHeightDim | BearingDim = 5.
		/// </summary>
		[NoColor]
		[LocDisplayName(Strings.ID.RoofSolidAccessoryDim)]
		[ValidViewType(ViewType.Cutting2D)]
		BearingDim = 1 << 2,
	}
}
