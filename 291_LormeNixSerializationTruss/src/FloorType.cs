using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Floor Type
    /// </summary>
    public enum FloorType : byte
    {
        /// <summary>
        /// Floor Truss
        /// </summary>
        FloorTruss = 0,

        /// <summary>
        /// Full Bottom Chord Pitch
        /// </summary>
        FullBottomChord = 1,

        /// <summary>
        /// Partial Bottom Chord Pitch
        /// </summary>
        PartialBottomChord = 2,
        /// <summary>
        /// Bottom Chord Pitched Stacked
        /// </summary>
        StackedBottomChord = 3,

        /// <summary>
        /// Stacked Structural Flat Floor Truss
        /// </summary>
        NonStructrualStackedBottomChord = 4,
    }
}
