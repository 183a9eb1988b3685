using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// Flag values can be combined; None is zero and so never tests set through HasFlag.
    /// </summary>
    [Flags]
    public enum ConnectionTypeUsage
    {
        None = 0x00,
        Butt = 0x01,
        Cross = 0x02,
        Parallel = 0x04,
        ParallelCross = 0x08,
    }
}
