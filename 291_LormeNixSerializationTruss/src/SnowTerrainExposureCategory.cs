/*
 * Exposure categories run 0 to 2; only OpenTerrain is set explicitly and the rest follow in order.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SnowTerrainExposureCategory
    {
        OpenTerrain = 0,
        DenselyForested,
        AllOthers
    }
}
