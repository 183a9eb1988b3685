/*
 * Maps an unbalanced zone indicator to one of three zone-type instances created once when the
 * class initialises, so every caller asking for the same indicator shares one object. Any other
 * indicator yields null.
 */
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced
{
    /// <summary>
    ///     Creates an <see cref="NBCCUnbalancedSnowZoneType" />.
    /// </summary>
    internal static class NBCCUnbalancedSnowZoneTypeFactory
    {
        public static NBCCUnbalancedSnowZoneType GetZoneType(UnbalancedZoneTypeIndicator type)
        {
            switch (type)
            {
                case UnbalancedZoneTypeIndicator.RoofLeeward:
                    return roofLeeward;
                case UnbalancedZoneTypeIndicator.RoofParallel:
                    return roofParallel;
                case UnbalancedZoneTypeIndicator.RoofWindward:
                    return roofWindward;
                default:
                {
                    // Callers such as NBCCUnbalancedSnowPressureCase receive this null unchanged.
                    return null;
                }
            }
        }

        private static readonly NBCCUnbalancedSnowZoneType roofLeeward = new NBCCUnbalancedRoofLeewardZoneType();
        private static readonly NBCCUnbalancedSnowZoneType roofParallel = new NBCCUnbalancedRoofParallelZoneType();
        private static readonly NBCCUnbalancedSnowZoneType roofWindward = new NBCCUnbalancedRoofWindwardZoneType();
    }
}
