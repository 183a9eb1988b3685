/*
 * Runs the US girder chord depth check for a hanger, first choosing the governing downward load.
 * The entry method takes that load from the first supported construct and calls TpiCalculator only
 * when the mount is Girder, the supporting construct is a chord, a load was found and the geometry
 * pre-check passes; in every other case the connection counts as valid.
 */
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using System.Linq;

namespace LormeNix.ConnectionDesign.Engine
{
    internal static class ReactionHandlerNA
    {
        #region Methods (1) 

        // Internal Methods (1) 

        internal static bool CheckGirderChordDepthUS(EngineeredConstruct supportingConstruct, EngineeredConstructCollection supportedConstructs, HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, CapacityCheckingMode capacityCheckingMode, Geometry.Point2D connectionCenter)
        {
            // Stays true when any guard fails, so a skipped check never rejects the connection.
            bool isConnectionValid = true;
            EngineeredLoad load = GetEngineeredLoad(supportedConstructs, capacityCheckingMode);
            if (fixingAttributes.Mount == Mount.Girder && supportingConstruct.ConstructType == ConstructType.Chord 
                && load != null && TpiCalculator.TpiGeometryPreCheck(supportingConstruct, fixingAttributes, connectionCenter))
            {
                isConnectionValid = TpiCalculator.GirderChordDepthUS(supportingConstruct, supportedConstructs, load, hangerAttributes, fixingAttributes, connectionCenter);
            }
            return isConnectionValid;
        }
        #endregion Methods 

        #region Utilities (2) 

        /// <summary>
        /// Only the first supported construct supplies loads; a mode other than Single or Overall
        /// returns null, which makes the caller skip the check.
        /// </summary>
        private static EngineeredLoad GetEngineeredLoad(EngineeredConstructCollection supportedConstructs, CapacityCheckingMode capacityCheckingMode)
        {
            EngineeredConstruct supportedMember = supportedConstructs[0];
            if (capacityCheckingMode == CapacityCheckingMode.Single)
            {
                return GetHighestForceDown(supportedMember.ConnectionLoads);
            }
            else if (capacityCheckingMode == CapacityCheckingMode.Overall)
            {
                return GetHighestForceDown(supportedMember.OverallConnectionLoads);
            }
            return null;
        }

        /// <summary>
        /// Ranks loads by ForceDown divided by Duration, starting from the first load that has a
        /// ForceDown; the strict comparison keeps the earlier load on ties. For example 1000 at
        /// duration 1.0 scores 1000 and beats 1100 at 1.25, which scores 880. Returns null when no
        /// load has a ForceDown.
        /// </summary>
        private static EngineeredLoad GetHighestForceDown(EngineeredLoadCollection loads)
        {
            EngineeredLoad highestLoad = loads.ToList().FirstOrDefault(l => l.ForceDown.HasValue);
            if (highestLoad != null)
            {
                foreach (EngineeredLoad load in loads)
                {
                    if (load.ForceDown.HasValue && load.ForceDown / load.Duration > highestLoad.ForceDown / highestLoad.Duration)
                    {
                        highestLoad = load;
                    }
                }
            }
            return highestLoad;
        }
        #endregion Utilities 
    }
}
