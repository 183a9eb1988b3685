/*
 * Argument to IMember.ContactSurfaces choosing top, bottom or all contact surfaces.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Member
{
    public enum SurfaceTypes
    {
        Top,
        All,
        Bottom
    }
}
