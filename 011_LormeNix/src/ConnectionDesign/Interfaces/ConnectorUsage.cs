using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// Not marked Flags, yet Both equals Hanger | Holddown, so bitwise tests on its values work.
    /// </summary>
    [Serializable]
    public enum ConnectorUsage
    {
        None = 0,
        Hanger = 0x0001,
        Holddown = 0x0002,
        Both = 0x0003,
    }
}
