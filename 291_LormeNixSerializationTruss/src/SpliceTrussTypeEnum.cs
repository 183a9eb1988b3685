/*
 * Three truss type choices take values 0 to 2, with ALL as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SpliceTrussTypeEnum
    {
        ALL = 0,
        GIRDER,
        REGULAR
    }
}
