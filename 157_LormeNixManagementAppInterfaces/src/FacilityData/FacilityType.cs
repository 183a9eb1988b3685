/*
 * Facility roles as bit flags, so that one facility can combine them, for example Design |
 * Manufacturing = 6.
 */
using System;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [Flags]
    public enum FacilityType
    {
        Owner = 1 << 0,
        Design = 1 << 1,
        Manufacturing = 1 << 2,
        Shipping = 1 << 3
    }
}
