/*
 * Chooses which ASCE scaling-factor calculator to build from the loading standard and hands every
 * other argument unchanged to that class's constructor. Standards at or above ASCE722 get one
 * class, ASCE716 gets another, and every other standard falls through to the third.
 */
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public static class ASCEScalingFactorCalculatorFactory
    {
        public static ASCEScalingFactorCalculator CreateASCEScalingFactorCalculator(LoadingStandardType loadingStandard, ZoneType zoneType, ZoneSubType zoneSubType, float pitch, bool isOverhangPresent, WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
        {
            // The >= test depends on the enum's numeric order, so any standard whose value is
            // above ASCE722 also takes this branch.
            if (loadingStandard >= LoadingStandardType.ASCE722)
            {
                return new ASCE722AndAboveScalingFactorCalculator(loadingStandard, zoneType, zoneSubType, pitch, isOverhangPresent, roofType, meanRoofHeight, valueOfB);
            }
            else if (loadingStandard == LoadingStandardType.ASCE716)
            {
                return new ASCE716ScalingFactorCalculator(loadingStandard, zoneType, zoneSubType, pitch, isOverhangPresent, roofType, meanRoofHeight, valueOfB);
            }
            else
            {
                return new ASCE710AndBelowScalingFactorCalculator(loadingStandard, zoneType, zoneSubType, pitch, isOverhangPresent, roofType, meanRoofHeight, valueOfB);
            }
        }
    }

}
