namespace NorreDex.Core.Models.Codes
{
    /// <summary>
    /// Load case flag bit of the Canadian data that ModelLoad.LoadFlag leaves unnamed (0x0080): the
    /// row is rated for SPF joists (IJOIST_SPF_1500).
    /// </summary>
    public enum LoadSpecialFlag
    {
        LoadSpecialFlag_SPF1500 = 0x0080
    }

    /// <summary>
    /// Values of DaltatoHgrIn6.upliftType: 0 uses the component and cladding uplift, any other
    /// value the wind load factor.
    /// </summary>
    public static class SsthgrUpliftType
    {
        public const int SSTHGR_UPLIFT_NORMAL = 0;
    }

    /// <summary>
    /// Size table flag bits (QuareNix.Size.SizeFlag) for the ply count of a header and the
    /// user-defined header size, as the US selector spells them out.
    /// </summary>
    public enum SizeHeaderPlyFlag
    {
        CustomSizeFlag = QuareNix.Size.SizeFlag.SIZE_FLAG_HEADER,
        Size2PlyFlag = QuareNix.Size.SizeFlag.SIZE_FLAG_DOUBLE,
        Size3PlyFlag = QuareNix.Size.SizeFlag.SIZE_FLAG_TRIPLE,
        Size4PlyFlag = QuareNix.Size.SizeFlag.SIZE_FLAG_QUAD,
        Size5PlyFlag = QuareNix.Size.SizeFlag.SIZE_FLAG_PENT
    }

    /// <summary>
    /// Size table flag bit for a size that a two-ply top chord accepts.
    /// </summary>
    public enum SizeTopChordFlag
    {
        Size15EssFlag = QuareNix.Size.SizeFlag.SIZE_FLAG_CHORD2
    }
}
