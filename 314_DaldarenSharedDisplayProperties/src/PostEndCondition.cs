/*
 * Post end conditions, square cut long or bevel, each with a fixed value and a localized display
 * name.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    public enum PostEndCondition
    {
        [LocDisplayName(Strings.ID.postPropEndCondition_SquareCutLong)]
        SquareCutLong = 0,

        [LocDisplayName(Strings.ID.postPropEndCondition_Bevel)]
        Bevel = 1,
    }

}
