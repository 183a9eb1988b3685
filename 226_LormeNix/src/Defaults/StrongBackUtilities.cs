/*
 * Converts strongback location enums between the program's own types and their common
 * counterparts, matching members by name. Each pair of methods is inverse for the listed members,
 * so a value converted to the common form and back comes out unchanged. Values outside the listed
 * members fall back to a default instead of throwing: BottomChord for locations and STBK_NONE for
 * location modes. Such a value therefore comes back as that default after a round trip.
 */
using LormeNix.BuildingCode;
using LormeNix.Defaults.Interfaces.Desinfo;

namespace LormeNix.Defaults
{
	public static class StrongBackUtilities
	{
		public static CommonStrongBackLocation ConvertLocationToCommonLocation(StrongBackLocation location)
		{
			// Unlisted values map to BottomChord, the same default the reverse method uses.
			switch (location)
			{
			case StrongBackLocation.NoRoomBetweenChords:
				return CommonStrongBackLocation.NoRoomBetweenChords;
			case StrongBackLocation.OverlapWeb:
				return CommonStrongBackLocation.OverlapWeb;
			case StrongBackLocation.BottomChord:
				return CommonStrongBackLocation.BottomChord;
			case StrongBackLocation.TopChord:
				return CommonStrongBackLocation.TopChord;
			default:
				return CommonStrongBackLocation.BottomChord;
			}
		}

		public static StrongBackLocation ConvertCommonLocationToLocation(CommonStrongBackLocation commonLocation)
		{
			return commonLocation switch
			{
				CommonStrongBackLocation.NoRoomBetweenChords => StrongBackLocation.NoRoomBetweenChords,
				CommonStrongBackLocation.OverlapWeb => StrongBackLocation.OverlapWeb,
				CommonStrongBackLocation.BottomChord => StrongBackLocation.BottomChord,
				CommonStrongBackLocation.TopChord => StrongBackLocation.TopChord,
				_ => StrongBackLocation.BottomChord,
			};
		}

		public static CommonStrongbackLocEnum ConvertLocEnumToCommonLocEnum(StrongbackLocEnum locEnum)
		{
			// The eleven named members map to their namesakes, and any other value becomes
			// STBK_NONE.
			return locEnum switch
			{
				StrongbackLocEnum.STBK_NONE => CommonStrongbackLocEnum.STBK_NONE,
				StrongbackLocEnum.STBK_INSIDE_OUT => CommonStrongbackLocEnum.STBK_INSIDE_OUT,
				StrongbackLocEnum.STBK_OUTSIDE_IN => CommonStrongbackLocEnum.STBK_OUTSIDE_IN,
				StrongbackLocEnum.STBK_FROM_LEFT => CommonStrongbackLocEnum.STBK_FROM_LEFT,
				StrongbackLocEnum.STBK_FROM_RIGHT => CommonStrongbackLocEnum.STBK_FROM_RIGHT,
				StrongbackLocEnum.STBK_EVEN => CommonStrongbackLocEnum.STBK_EVEN,
				StrongbackLocEnum.STBK_AT_CHASE_CENTER => CommonStrongbackLocEnum.STBK_AT_CHASE_CENTER,
				StrongbackLocEnum.STBK_AT_CHASE_VERT => CommonStrongbackLocEnum.STBK_AT_CHASE_VERT,
				StrongbackLocEnum.STBK_AT_CENTER_SPAN => CommonStrongbackLocEnum.STBK_AT_CENTER_SPAN,
				StrongbackLocEnum.STBK_AT_USER_LOCATIONS => CommonStrongbackLocEnum.STBK_AT_USER_LOCATIONS,
				StrongbackLocEnum.STBK_AT_CHASE_VERT_IN => CommonStrongbackLocEnum.STBK_AT_CHASE_VERT_IN,
				_ => CommonStrongbackLocEnum.STBK_NONE,
			};
		}

		public static StrongbackLocEnum ConvertCommonLocEnumToLocEnum(CommonStrongbackLocEnum locEnum)
		{
			// This mirrors the previous method, so each listed member survives a round trip
			// through the two.
			return locEnum switch
			{
				CommonStrongbackLocEnum.STBK_NONE => StrongbackLocEnum.STBK_NONE,
				CommonStrongbackLocEnum.STBK_INSIDE_OUT => StrongbackLocEnum.STBK_INSIDE_OUT,
				CommonStrongbackLocEnum.STBK_OUTSIDE_IN => StrongbackLocEnum.STBK_OUTSIDE_IN,
				CommonStrongbackLocEnum.STBK_FROM_LEFT => StrongbackLocEnum.STBK_FROM_LEFT,
				CommonStrongbackLocEnum.STBK_FROM_RIGHT => StrongbackLocEnum.STBK_FROM_RIGHT,
				CommonStrongbackLocEnum.STBK_EVEN => StrongbackLocEnum.STBK_EVEN,
				CommonStrongbackLocEnum.STBK_AT_CHASE_CENTER => StrongbackLocEnum.STBK_AT_CHASE_CENTER,
				CommonStrongbackLocEnum.STBK_AT_CHASE_VERT => StrongbackLocEnum.STBK_AT_CHASE_VERT,
				CommonStrongbackLocEnum.STBK_AT_CENTER_SPAN => StrongbackLocEnum.STBK_AT_CENTER_SPAN,
				CommonStrongbackLocEnum.STBK_AT_USER_LOCATIONS => StrongbackLocEnum.STBK_AT_USER_LOCATIONS,
				CommonStrongbackLocEnum.STBK_AT_CHASE_VERT_IN => StrongbackLocEnum.STBK_AT_CHASE_VERT_IN,
				_ => StrongbackLocEnum.STBK_NONE,
			};
		}
	}
}
