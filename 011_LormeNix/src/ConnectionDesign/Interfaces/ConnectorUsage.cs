/*
 * Bit values for connector usage that can be combined, for example Both is Hanger | Holddown (3).
 * The enum is marked serializable but not Flags.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    [Serializable]
    public enum ConnectorUsage
    {
        None = 0,
        Hanger = 0x0001,
        Holddown = 0x0002,
        Both = 0x0003,
        Supporting = 0x0004,
        Supported = 0x0008,
        Single = 0x0010,
        Double = 0x0020,
        Left = 0x0040,
        Right = 0x0080
    }
}
