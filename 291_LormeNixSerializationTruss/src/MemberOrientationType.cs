/*
 * Member cut orientation; Square is 0 and the default, Plumb is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MemberOrientationType
    {
        Square,
        Plumb
    }
}
