namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// Where a connector applies; the bits are those of the catalogue's ConnectorApplicationTypes
    /// (top and bottom chord, wall, truss hanger, loose infill, top mount, custom, virtual,
    /// bidirectional, strap tie, strip).
    /// </summary>
    [System.Flags]
    public enum ApplicationEnum
    {
        None = 0x0000,
        TopChord = 0x0001,
        BottomChord = 0x0002,
        Truss_Wall = 0x0004,
        Hanger = 0x0008,
        InFill = 0x0010,
        TopMount = 0x0080,
        Custom = 0x0100,
        Virtual = 0x0200,
        BiDirectional = 0x0400,
        StrapTie = 0x1000,
        Strip = 0x2000,
    }
}
