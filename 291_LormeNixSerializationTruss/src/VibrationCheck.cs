/*
 * Stores vibration-check settings: two flags, code and selected load values, a loaded span, and
 * Lc.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of VibrationCheck
    /// </summary>
    public sealed class VibrationCheck
    {
        #region Constructors

        public VibrationCheck() { }

        /// <summary>
        /// Parameter order matches the property order. Every value is nullable and is stored
        /// unchanged.
        /// </summary>
        public VibrationCheck(
            bool? isVibrationCheck,
            bool? doVibrationCheck,
            double? codeVibrationLoad,
            double? selVibrationLoad,
            int? loadedSpan,
            int? lc)
        {
            IsVibrationCheck = isVibrationCheck;
            DoVibrationCheck = doVibrationCheck;
            CodeVibrationLoad = codeVibrationLoad;
            SelVibrationLoad = selVibrationLoad;
            LoadedSpan = loadedSpan;
            Lc = lc;
        }

        #endregion Constructors

        #region Properties

        public bool? IsVibrationCheck { get; set; }
        public bool? DoVibrationCheck { get; set; }
        /// <summary>
        /// The code and selected loads are kept side by side as separate double? values; nothing
        /// here chooses between them.
        /// </summary>
        public double? CodeVibrationLoad { get; set; }
        public double? SelVibrationLoad { get; set; }
        public int? LoadedSpan { get; set; }
        public int? Lc { get; set; }

        #endregion Properties
    }
}
