namespace Daldaren.Shared.DisplayProperties
{
    // The order of the 3D trace's categories in the grid (CategorySortHint), one enumeration per
    // category that DisplayTrace3DProperties shows.

    public enum BP_CAT_WALLPROP_ORDER : ushort
    {
        THICKNESS
    }

    public enum BP_CAT_OPENINGPROP_ORDER : ushort
    {
        THICKNESS
    }

    public enum BP_CAT_PLANEPROP_ORDER : ushort
    {
        POSITION
    }

    public enum BP_CAT_FLOORPROP_ORDER : ushort
    {
        THICKNESS
    }
}
