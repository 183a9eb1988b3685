namespace LormeNix.Serialization.Truss
{
    // This enumeration is used to defining repair fastener stagger pattern options
    public enum RepairFastenerStaggerPatternOption
    {
        StaggerColumns,
        StaggerWithinColumns
    }
}
