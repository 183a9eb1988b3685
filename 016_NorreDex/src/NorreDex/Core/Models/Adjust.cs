using System;

namespace NorreDex.Core.Models
{
    /// <summary>
    /// Adjustment Multipliers
    /// </summary>
    public class Adjust
    {
        /// <summary>
        /// Model-specific multipliers are stored as positive values. These negative values are
        /// sentinel codes, so each one can be told apart from a real multiplier and from the
        /// others.
        /// </summary>
        public const float ADJUST_90X90 = -1.0f;
        public const float ADJUST_90X135 = -2.0f;
        public const float ADJUST_90X140 = -3.0f;
        public const float ADJUST_90X115 = -4.0f;
        public const float ADJUST_1_SINX = -5.0f;
        /// <summary>
        /// Compares against the sentinel codes without needing exact float equality. The gap
        /// between codes is 1.0, so a 0.001 band can never match two codes at once.
        /// </summary>
        private const float ADJUST_TOLERANCE = 0.001f;

        /// <summary>
        /// Returns true when value lies within 0.001 of the given code. For example,
        /// IsEqual(-2.0004, ADJUST_90X135) is true, and IsEqual(-2.01, ADJUST_90X135) is false.
        /// </summary>
        internal static bool IsEqual(double value, float constant)
        {
            return Math.Abs(value - constant) < ADJUST_TOLERANCE;
        }

        /// <summary>
        /// Skew multipler
        /// </summary>
        public AdjustData sk;
        /// <summary>
        /// Slope multiplier for lower slopes.
        /// </summary>
        public AdjustData sld;
        /// <summary>
        /// Slope multiplier for higher slopes.
        /// </summary>
        public AdjustData slu;
        /// <summary>
        /// Slope-Skew multiplier.
        /// </summary>
        public AdjustData sldSk;
        /// <summary>
        /// Slope-Skew multiplier for higher slopes.
        /// </summary>
        public AdjustData sluSk;
        /// <summary>
        /// TF Conc Corrections
        /// </summary>
        public AdjustData tfc;
        /// <summary>
        /// TF Orientation
        /// </summary>
        public AdjustData tfo;
        /// <summary>
        /// TF Orientation Special
        /// </summary>
        public AdjustData tfos;
        /// <summary>
        /// TF Slope
        /// </summary>
        public AdjustData tfsl;
    }
}
