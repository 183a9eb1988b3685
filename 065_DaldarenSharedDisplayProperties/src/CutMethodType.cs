/*
 * Lists the two cut methods, each tagged with a localized display name by string ID.
 */
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    public enum CutMethodType
    {
        [LocDisplayName((int)Strings.ID.CutAndOverlap)]
        CutAndOverlap = 1,
        [LocDisplayName((int)Strings.ID.CutAtCenter)]
        CutAtCenter = 2
    };
}
