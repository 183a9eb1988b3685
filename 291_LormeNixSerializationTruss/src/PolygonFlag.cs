/*
 * Polygon mitre state: UNMODIFIED is 0, and the three mitre kinds are 1 to 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PolygonFlag
    {
        UNMODIFIED = 0,
        SHORT_PT_MITRE,
        LONG_PT_MITRE,
        CENTRE_PT_MITRE
    }
}
