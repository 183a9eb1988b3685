/*
 * Identifiers for 3D grid input elements, each carrying a localized display name.
 */
#region Using

using LormeNix.DisplayProperties;
using LSHLE = Daldaren.LocalizedStrings;

#endregion

namespace Daldaren.Shared.UI
{
	#region Enums

	#region Input3DGridLineIDs

	public enum Input3DGridLineIDs
	{
		/// <summary>
		/// Numbering starts at 1, so YAxis is 4 and zero names no member.
		/// </summary>
		[LocDisplayName( LSHLE.Strings.ID.UN_GRID_PLANE )]
		GridPlane	= 1,
		[LocDisplayName( LSHLE.Strings.ID.UN_GRID_LINES )]
		GridLines,
		[LocDisplayName( LSHLE.Strings.ID.X_AXIS )]
		XAxis,
		[LocDisplayName( LSHLE.Strings.ID.Y_AXIS )]
		YAxis
	}

	#endregion

    #endregion
}
