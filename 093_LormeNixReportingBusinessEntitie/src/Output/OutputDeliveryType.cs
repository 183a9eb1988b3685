/*
 * Delivery target flags, one bit each; All is 0xF, the OR of the four targets.
 */
using System;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    [Flags]
    public enum OutputDeliveryType
    {
        None = 0x00000000,
        Printer = 0x00000001,
        File = 0x00000002,
        EmailBody = 0x00000004,
        EmailAttach = 0x00000008,
        All = 0x0000000F
    }
}
