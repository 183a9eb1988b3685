/*
 * Level kinds are numbered 0 to 3, and MAX_LEVEL at 4 equals their count.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LevelTypeEnum
    {
        ROOF = 0,
        FLOOR = 1,
        ATTIC = 2,
        PANEL = 3,
        MAX_LEVEL = 4
    };
}
