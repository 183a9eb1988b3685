namespace LormeNix.Serialization.Truss
{
    // This enumeration is for defining repair fastener patterns
    public enum RepairFastenerPattern
    {
        RectangularArray,
        RectangularArrayWithCenter,
        NonRectangularArray,
        NonRectangularArrayWithCenter,
        Cluster
    }
}
