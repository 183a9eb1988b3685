namespace GalraRen.Enums
{
    /// <summary>
    /// Codes follow a pattern: the first digit is the usage (1 Connectors, 2 Fasteners), and the
    /// second digit is the DALTATO_CorrosionProtectionLevel. For example, 22003 GalvHotDipD is a
    /// Fasteners, Medium entry, and 14001 Stainless316L is a Connectors, Severe entry. The table in
    /// CorrosionProtectionsModel uses the same usage and level, so a new value should be given a
    /// code in the matching block.
    /// </summary>
    public enum DALTATO_CorrosionProtection
    {
        NotApplicable = 0,
        PaintGray = 11001,
        PaintBlack = 11002,
        PowderCoating = 11003,
        ZincG90 = 11004,
        ZMax = 12001,
        GalvHotDip = 12002,
        Stainless316L = 14001,
        Bright = 21001,
        PhosphateGray = 21002,
        PhosphateBlack = 21003,
        ZincClear = 21004,
        GalvHeavyElectro = 21005,
        ZincYellow = 21006,
        Electrocoat = 21007,
        Stainless410 = 21008,
        GalvMechanical = 22001,
        QuikGuard = 22002,
        GalvHotDipD = 22003,
        DoubleBarrier = 22004,
        Stainless410Top = 22005,
        Stainless304 = 23001,
        Stainless305 = 23002,
        Stainless316 = 24001,
        GalvHotDipC = 24002,
        SiliconBronze = 24003,
        Copper = 24004
    }

    /// <summary>
    /// Ordered from weakest to strongest, so numeric comparisons rank protection. None is used only
    /// by NotApplicable.
    /// </summary>
    public enum DALTATO_CorrosionProtectionLevel
    {
        None = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Severe = 4
    }

    public enum DALTATO_CorrosionProtectionColor
    {
        NotAvailable = 0,
        Gray = 1,
        Black = 2,
        Yellow = 3,
        Copper = 4
    }

    /// <summary>
    /// Each table entry has exactly one usage. None appears only with NotApplicable.
    /// </summary>
    public enum DALTATO_CorrosionProtectionUsage
    {
        None = 0,
        Connectors = 1,
        Fasteners = 2
    }
}
