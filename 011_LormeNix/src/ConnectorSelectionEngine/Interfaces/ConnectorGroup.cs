/*
 * Bit flags for connector groups, where All (0x03) is Even | Odd.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    [Flags]
    public enum ConnectorGroup
    {
        None = 0x00,
        Even = 0x01,
        Odd = 0x02,
        All = 0x03,
    }
}
