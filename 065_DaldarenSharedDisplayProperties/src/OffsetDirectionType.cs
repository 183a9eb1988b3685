/*
 * Three offset directions numbered 0 to 2, above-right, centered and below-left, each carrying a
 * localized display name attribute.
 */
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    public enum OffsetDirectionType
    {
        [LocDisplayName((int)Strings.ID.AboveRight)]
        AboveRight = 0,
        [LocDisplayName((int)Strings.ID.Centered)]
        Centered = 1,
        [LocDisplayName((int)Strings.ID.BelowLeft)]
        BelowLeft = 2,
    };
}
