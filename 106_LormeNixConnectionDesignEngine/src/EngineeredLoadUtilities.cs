using LormeNix.ConnectionDesign.Objects;

namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// This class provides some utilities for calculating reactions and forces.
    /// </summary>
    public static class EngineeredLoadUtilities
    {
        /// <summary>
        /// Gets the lateral maximum.
        /// </summary>
        /// <param name="load">The load.</param>
        public static float GetMaximumLateralForce(EngineeredLoad load)
        {
            // Returns 0 when both lateral forces are null, so a load with no lateral component
            // contributes nothing to the combined ratio.
            float max = 0.0f;
            if (load.ForceLeft != null)
            {
                if (load.ForceRight != null)
                {
                    // Picks the larger of the two sides; equal values return ForceLeft, which
                    // makes no difference to the result.
                    max = (load.ForceLeft.Value < load.ForceRight.Value) ? load.ForceRight.Value : load.ForceLeft.Value;
                }
                else
                {
                    max = load.ForceLeft.Value;
                }
            }
            else
            {
                if (load.ForceRight != null)
                {
                    max = load.ForceRight.Value;
                }
            }
            return max;
        }

        /// <summary>
        /// Gets the combined CSI.
        /// </summary>
        /// <param name="load">The load.</param>
        /// <param name="verticalMaximum">The vertical maximum.</param>
        /// <param name="horizontalMaximum">The horizontal maximum.</param>
        public static float GetCombinedCSI(EngineeredLoad load, float verticalMaximum, float horizontalMaximum)
        {
            // The vertical ratio uses only ForceUp; ForceDown never enters this combined check.
            float verticalCSI = 0.0f;
            // A non-positive vertical capacity leaves the ratio at 0 rather than dividing by zero
            // or flipping its sign.
            if (verticalMaximum > 0)
            {
                if (load.ForceUp != null)
                {
                    verticalCSI = load.ForceUp.Value / verticalMaximum;
                }
            }
            float horizontalCSI = 0.0f;
            float maxLateral = GetMaximumLateralForce(load);
            // Skips the division when the capacity is not positive; a zero lateral force would
            // give 0 anyway.
            if ((horizontalMaximum > 0) && maxLateral != 0)
            {
                horizontalCSI = maxLateral / horizontalMaximum;
            }
            // Sum of squared ratios, not its square root. Example: up 300 of 600 (0.5) and lateral
            // 400 of 500 (0.8) gives 0.25 + 0.64 = 0.89.
            return (verticalCSI * verticalCSI) + (horizontalCSI * horizontalCSI);
        }

        /// <summary>
        /// Gets the maximum CSI load.
        /// </summary>
        /// <param name="combineLoad">The load to add into.</param>
        /// <param name="inLoad">The load to add.</param>
        public static void GetCombineLoad(EngineeredLoad combineLoad, EngineeredLoad inLoad)
        {
            // Lifted nullable comparison is false when either side is null, so a null component on
            // either load is never replaced. Each component takes the larger value on its own, so
            // the result may mix components from different loads.
            if ((inLoad.ForceDown > combineLoad.ForceDown) && (inLoad.ForceDown != null) && (combineLoad.ForceDown != null))
            {
                combineLoad.ForceDown = inLoad.ForceDown;
            }
            if ((inLoad.ForceUp > combineLoad.ForceUp) && (inLoad.ForceUp != null) && (combineLoad.ForceUp != null))
            {
                combineLoad.ForceUp = inLoad.ForceUp;
            }
            if ((inLoad.ForceRight > combineLoad.ForceRight) && (inLoad.ForceRight != null) && (combineLoad.ForceRight != null))
            {
                combineLoad.ForceRight = inLoad.ForceRight;
            }
            if ((inLoad.ForceLeft > combineLoad.ForceLeft) && (inLoad.ForceLeft != null) && (combineLoad.ForceLeft != null))
            {
                combineLoad.ForceLeft = inLoad.ForceLeft;
            }
            if ((inLoad.ForceBack > combineLoad.ForceBack) && (inLoad.ForceBack != null) && (combineLoad.ForceBack != null))
            {
                combineLoad.ForceBack = inLoad.ForceBack;
            }
            if ((inLoad.ForceFront > combineLoad.ForceFront) && (inLoad.ForceFront != null) && (combineLoad.ForceFront != null))
            {
                combineLoad.ForceFront = inLoad.ForceFront;
            }
        }

        /// <summary>
        /// Factors out the duration load, and specifies a duration of 1.0
        /// </summary>
        /// <param name="load">The load to factor out of.</param>
        public static void FactorOutDOL(EngineeredLoad load)
        {
            // Nullable division keeps nulls as null. A zero Duration gives infinity or NaN rather
            // than an exception, since these are floats.
            load.ForceDown = load.ForceDown / load.Duration;
            load.ForceUp = load.ForceUp / load.Duration;
            load.ForceLeft = load.ForceLeft / load.Duration;
            load.ForceRight = load.ForceRight / load.Duration;
            load.ForceFront = load.ForceFront / load.Duration;
            load.ForceBack = load.ForceBack / load.Duration;
            // Every force is divided, and Duration is reset to 1 for the whole load.
            load.Duration = 1.0f;
        }

        /// <summary>
        /// Adds the load to the to load.  The duration from the toLoad
        /// is unchanged.
        /// </summary>
        /// <param name="load">The load to add from.</param>
        /// <param name="toLoad">The load to which the data is added.</param>
        public static void Add(EngineeredLoad load, EngineeredLoad toLoad)
        {
            // Lifted addition makes a component null if either operand is null, so a missing
            // component on one load clears it on toLoad. The durations are not reconciled, so both
            // loads should already be on the same duration basis.
            toLoad.ForceDown = toLoad.ForceDown + load.ForceDown;
            toLoad.ForceUp = toLoad.ForceUp + load.ForceUp;
            toLoad.ForceLeft = toLoad.ForceLeft + load.ForceLeft;
            toLoad.ForceRight = toLoad.ForceRight + load.ForceRight;
            toLoad.ForceFront = toLoad.ForceFront + load.ForceFront;
            toLoad.ForceBack = toLoad.ForceBack + load.ForceBack;
        }
    }
}
