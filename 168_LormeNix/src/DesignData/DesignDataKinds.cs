using System;

namespace LormeNix.DesignData
{
    /// <summary>
    /// How much of the design data a truss saves; numbered as the truss files store it.
    /// </summary>
    public enum SaveDesignDataMode
    {
        All = 0,
        ReportingOnly = 1,
        LeanStorage = 2
    }

    /// <summary>
    /// Whether the heels of a designed truss are adequate.
    /// </summary>
    public enum HeelStatus
    {
    }

    /// <summary>
    /// The load group a deflection test is edited in; None (0) when the test has none.
    /// </summary>
    public enum EditGroupLoadType
    {
        None = 0,
    }

    /// <summary>
    /// The context in which a truss was first designed; None until a design sets it.
    /// </summary>
    public enum DesignContext
    {
        None = 0,
    }

    /// <summary>
    /// The kind of force a member carries at a joint; stored as one byte.
    /// </summary>
    public enum ForceType : byte
    {
        FT_NONE = 0,
    }

    /// <summary>
    /// Flags of a joint member's kind; NONE_MBR when no flag is set.
    /// </summary>
    [Flags]
    public enum MbrType
    {
        NONE_MBR = 0,
    }

    /// <summary>
    /// Where a stacked rafter's plate is analysed; NONE until set.
    /// </summary>
    public enum StackedRafterPlateAnalysisType
    {
        NONE = 0,
    }
}
