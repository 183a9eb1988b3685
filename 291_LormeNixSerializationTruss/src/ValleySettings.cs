/*
 * Keeps valley settings: top and bottom chord butt-cut distances with matching flags, an Enabled
 * flag, and an original span.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    ///  Serializable type for class ValleySettings.
    /// </summary>
    public sealed class ValleySettings
    {
        #region Constructors

        public ValleySettings() { }

        /// <summary>
        /// Stores each argument unchanged. No rule here ties a distance to its butt-cut flag, so a
        /// distance can be set while the flag is false or null.
        /// </summary>
        public ValleySettings(
            float? topChordValleyButtCutDistance,
            float? bottomChordValleyButtCutDistance,
            bool? enabled,
            bool? isTopChordButtCut,
            bool? isBottomChordButtCut,
            float? originalSpan)
        {
            TopChordValleyButtCutDistance = topChordValleyButtCutDistance;
            BottomChordValleyButtCutDistance = bottomChordValleyButtCutDistance;
            Enabled = enabled;
            IsTopChordButtCut = isTopChordButtCut;
            IsBottomChordButtCut = isBottomChordButtCut;
            OriginalSpan = originalSpan;
        }

        #endregion Constructors

        #region Properties

        public float? TopChordValleyButtCutDistance { get; set; }
        public float? BottomChordValleyButtCutDistance { get; set; }
        /// <summary>
        /// Enabled is bool?, so null is a separate state from false.
        /// </summary>
        public bool? Enabled { get; set; }
        public bool? IsTopChordButtCut { get; set; }
        public bool? IsBottomChordButtCut { get; set; }
        public float? OriginalSpan { get; set; }

        #endregion Properties
    }
}
