/*
 * Picks the calculator for a loading standard. The four NBCC standards listed get the
 * 2020-and-above calculator, with all arguments passed through unchanged. Any other standard gives
 * null, so callers must check for null before calling CalcMinFactor.
 */
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public static class NBCCScalingFactorCalculatorFactory
	{
		public static NBCCScalingFactorCalculator CreateNBCCScalingFactorCalculator(LoadingStandardType loadingStandard, NBCCZoneType zoneType, float pitch, bool isOverhangPresent, WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
		{
			if (loadingStandard == LoadingStandardType.NBCC_NA_2020_ASD || loadingStandard == LoadingStandardType.NBCC_NA_2020_LRFD || loadingStandard == LoadingStandardType.NBCC_NA_Canada_ASD || loadingStandard == LoadingStandardType.NBCC_NA_Canada_LRFD)
			{
				return new NBCC2020AndAboveScalingFactorCalculator(loadingStandard, zoneType, pitch, isOverhangPresent, roofType, meanRoofHeight, valueOfB);
			}
			return null;
		}
	}
}
