using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Floor TopChord End Detail Type
    /// </summary>
    public enum FloorTopChordEndDetailType : byte
    {
        /// <summary>
        /// No Vertical
        /// </summary>
        NoVertical = 0,

        /// <summary>
        /// With Vertical
        /// </summary>
        WithVertical = 1,

        /// <summary>
        /// Pelmet End
        /// </summary>
        PelmetEnd = 2,
    }
}
