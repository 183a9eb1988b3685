/*
 * Agricultural equals Farm at 2 and Essential equals PostDisaster at 3, so each pair compares
 * equal.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OccupancyCategory
    {
        Residential,
        Commercial,
        Farm,
        Agricultural = Farm,
        PostDisaster,
        Essential = PostDisaster,
        EmergencyShelter,
        LowOccupancy
    }
}
