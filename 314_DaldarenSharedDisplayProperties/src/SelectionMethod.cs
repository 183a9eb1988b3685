/*
 * Two selection modes, automatic or manual, with fixed values 0 and 1 and localized display names.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    public enum SelectionMethod 
    {
        [LocDisplayName(Strings.ID.C4Frame_SelectionMethod_AutoSelect)]
        AutoSelect = 0,
        [LocDisplayName(Strings.ID.C4Frame_SelectionMethod_Manual)]
        Manual = 1,
    }
}
