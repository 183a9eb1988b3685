/*
 * Ply-to-ply result flags; Unknown is 0 and every other member is a single bit.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    [Flags]
    public enum PlyToPlyStatus
    {
        Unknown = 0x00,
        /// <summary>
        /// The failure bits fill 0x01 to 0x08, so status &amp; 0x0F is nonzero on any failure.
        /// </summary>
        TCFailure = 0x01,
        BCFailure = 0x02,
        WebFailure = 0x04,
        OtherFailure = 0x08,
        NotRan = 0x10,
        VerticalTransfer = 0x20,
        NeedTCBoltNote = 0x40,
        NeedBCBoltNote = 0x80,
        NotNeeded = 0x100,
        Passed = 0x200,
    }
}
