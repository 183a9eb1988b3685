/*
 * Nail sizes with explicit values; Undefined = 0 is the default. LocDisplayName attaches to each
 * member the Strings.ID of its localized display name.
 */
using Daldaren.Objects.AttributeObjects;
using Daldaren.LocalizedStrings;
using Strings = Daldaren.LocalizedStrings.Strings;
using LormeNix.DisplayProperties;

namespace Daldaren.Materials
{
	public enum NailSizeType
	{
		[LocDisplayName(Strings.ID.NailSizeType_Undefined)]
		Undefined = 0,
		[LocDisplayName(Strings.ID.NailSizeType_Nail6d)]
		Nail6d = 1,
		[LocDisplayName(Strings.ID.NailSizeType_Nail8d)]
		Nail8d = 2,
		[LocDisplayName(Strings.ID.NailSizeType_Nail10d)]
		Nail10d = 3
	}
}
