/*
 * Holds four nullable floor vibration results: check ratio, controlled span, distribution factor
 * and effective EI.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of VibrationProperties
    /// </summary>
    public sealed class VibrationProperties
    {
        #region Constructors

        public VibrationProperties() { }

        /// <summary>
        /// Stores each argument unchanged; the parameterless constructor leaves all four null.
        /// </summary>
        public VibrationProperties(
            float? floorVibrChkRatio,
            float? floorVibrControlledSpan,
            float? distribFactor,
            float? effectiveEI)
        {
            FloorVibrChkRatio = floorVibrChkRatio;
            FloorVibrControlledSpan = floorVibrControlledSpan;
            DistribFactor = distribFactor;
            EffectiveEI = effectiveEI;
        }

        #endregion Constructors

        #region Properties

        public float? FloorVibrChkRatio { get; set; }
        public float? FloorVibrControlledSpan { get; set; }
        public float? DistribFactor { get; set; }
        public float? EffectiveEI { get; set; }

        #endregion Properties
    }
}
