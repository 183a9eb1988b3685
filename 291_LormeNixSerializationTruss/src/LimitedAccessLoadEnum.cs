/*
 * Limited access load rules: NO_LAL is 0, then three rule sets take 1 to 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LimitedAccessLoadEnum
    {
        NO_LAL = 0,
        BOCA_LAL = 1,
        CAROLINA_LAL = 2,
        IBC_IRC_LAL = 3,
    }
}
