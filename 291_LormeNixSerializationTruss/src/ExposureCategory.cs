/*
 * Values count from 0 across the grouping comments, so SnowLoadingOnly is 0 and AlaskaOpenField is
 * 5.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ExposureCategory
    {
        // IBC Building Codes
        SnowLoadingOnly,
        SuburbanAreas,
        ScatteredObstructions,
        FlatOpenTerrain,
        // AISC
        AboveTreeline,
        //IBC 2009
        AlaskaOpenField,
    }
}
