/*
 * Permission bit flags stored in a uint: each right is one bit, Minimum has no bits set and All
 * sets all 32.
 */
using System;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Flags]
    public enum SystemPermissions : uint
    {
        Minimum = 0x00000000,

        SearchAll = 0x00000001,

        ManageUsers = 0x00000002,

        ManageCorps = 0x00000004,

        TechSupport = 0x00000008,

        All = 0xFFFFFFFF
    }
}
