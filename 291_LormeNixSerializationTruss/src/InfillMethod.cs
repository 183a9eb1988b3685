/*
 * Infill zone methods, with GableZone as 0 and FillerZone as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum InfillMethod
    {
        GableZone,
        FillerZone
    }
}
