/*
 * Sheath sides are numbered 15100 to 15102 rather than from zero, so a zero default matches no
 * member.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SheathSideEnum
    {
        FrontSide = 15100,
        BackSide = 15101,
        BothSides = 15102
    }
}
