/*
 * Spacing is measured on Plan (0, the default) or TopChordSlope (1).
 */
namespace LormeNix.Serialization.Truss
{
    public enum MemberSpacingOrientation
    {
        Plan,
        TopChordSlope
    }
}
