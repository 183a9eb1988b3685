/*
 * Records whether an item came from the system, a layout or a user.
 */
namespace LormeNix.Truss
{
    public enum MDSMOrigin
    {
        SystemGenerated,
        LayoutGenerated,
        UserGenerated
    }
}
