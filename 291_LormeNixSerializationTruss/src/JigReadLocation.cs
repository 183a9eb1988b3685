/*
 * Jig reading side, with READ_IN as 0 and READ_OUT as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum JigReadLocation
    {
        READ_IN = 0, READ_OUT = 1
    }
}
