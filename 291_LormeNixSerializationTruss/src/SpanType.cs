/*
 * Three span kinds take values 0 to 2, with ST_TRUSS as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SpanType
    {
        ST_TRUSS = 0,
        ST_CANTILEVER,
        ST_OVERHANG
    }
}
