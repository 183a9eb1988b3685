using System;

namespace LormeNix.Truss
{
    /// <summary>
    /// Describes the status of a truss ply to ply analysis.
    /// </summary>
    [Serializable, Flags]
    public enum PlyToPlyStatus {
        /// <summary>
        /// Ply to ply analysis result are unknown. This can be caused by the truss not being analyzed or a failed analysis.
        /// </summary> 
        Unknown = 0,
        /// <summary>
        /// Top chord is failed.
        /// </summary>
        TCFailure = 0x1,
        /// <summary>
        /// Bottom chord is failed.
        /// </summary>
        BCFailure = 0x2,
        /// <summary>
        /// Web is failed
        /// </summary>
        WebFailure = 0x4,
        /// <summary>
        /// There are other connection analysis failures.
        /// </summary>
        OtherFailure = 0x8,
        /// <summary>
        /// Ply to ply analysis has not been performed.
        /// </summary>
        NotRan = 0x10,
        /// <summary>
        /// Flags values; results may combine several bits, such as a failure bit with a bolt-note
        /// bit, so test bits rather than comparing for equality.
        /// </summary>
        VerticalTransfer = 0x20,
        /// <summary>
        /// Bolt-note bits are separate for top and bottom chords and may both be set.
        /// </summary>
        NeedTCBoltNote = 0x40,
        NeedBCBoltNote = 0x80,

        /// <summary>
        /// Ply to ply analysis has been performed and no member is failing.
        /// </summary>
        NotNeeded = 0x100,
        /// <summary>
        /// Unknown is 0, so a plain default value reads as Unknown; Passed is 0x200 and sits apart
        /// from NotNeeded at 0x100.
        /// </summary>
        Passed = 0x200
    }
}
