/*
 * Post orientation relative to the layout plane; CustomAngle, value 2, is the only member without
 * a localized display name.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    public enum PostRefernceOrientation
    {
        [LocDisplayName(Strings.ID.PostPropertyParalleToLayoutPlane)]
        Parallel = 0,

        [LocDisplayName(Strings.ID.PostPropertyPerpendicularToLayoutPlane)]
        Perpendicular = 1,

        CustomAngle = 2,
    }

}
