/*
 * Connection types with None at -1, so Butt is 0, Cross 1 and Max 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ExternalConnectionType
    {
        None = -1,
        Butt,
        Cross,
        Max,
    }
}
