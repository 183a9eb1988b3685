/*
 * Picks a negative wind-pressure scaling factor for a roof or wall zone under the 2020 NBCC
 * loading standards, given an effective area. CalcMinFactor chooses on the roof type held by the
 * base class, then on pitch bands compared within an angle tolerance, and calls one of several
 * private table methods. Each table method switches on the zone and gives a constant below a small
 * area, another constant above a larger area, and a straight-line blend between the two. Several
 * of them then overwrite that result when an overhang is present, and several low-pitch cases
 * reuse the flat-roof table. The constructor only passes its arguments to the base class, which
 * holds all the state.
 */
using LormeNix.Engineering.BuildingCode;
using LormeNix.Geometry.Utilities;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public class NBCC2020AndAboveScalingFactorCalculator : NBCCScalingFactorCalculator
	{
		public NBCC2020AndAboveScalingFactorCalculator(LoadingStandardType loadingStandard, NBCCZoneType zoneType, float pitch, bool isOverhangPresent, WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
			: base(loadingStandard, zoneType, pitch, isOverhangPresent, roofType, meanRoofHeight, valueOfB)
		{
			
		}

		/// <summary>
		/// Returns the factor for the stored roof type and pitch. effectiveArea is compared
		/// directly with the square-meter thresholds, so it must already be in square meters. Pitch
		/// bands are tested in rising order, so each test needs only an upper bound, and a pitch
		/// equal to a bound within the tolerance falls in the lower band. A pitch above the last
		/// band of a type, or a roof type with no case, gives -1.
		/// </summary>
		public override float CalcMinFactor(float effectiveArea)
		{
			switch (base.RoofType)
			{
			case WindZoneRoofType.FlatRoof:
				// Flat roofs at 7 degrees or less use their own table, and steeper flat roofs use
				// the gable and hip tables.
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.SevenDegrees, (float)TolAngleRads))
				{
					return GetFactorOfSevenDegreesOrLessForFlatRoof(effectiveArea);
				}
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.TwentySevenDegrees, (float)TolAngleRads))
				{
					return GetFactorOfSevenToTwentySevenDegreesForHipGable(effectiveArea);
				}
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.FortyFiveDegrees, (float)TolAngleRads))
				{
					return GetFactorOfTwentySevenToFortyFiveDegreesOrLessForGable(effectiveArea);
				}
				return -1f;
			// Hip roofs have no 45-degree cutoff, so any pitch above 27 degrees goes to the hip
			// method.
			case WindZoneRoofType.Hip:
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.SevenDegrees, (float)TolAngleRads))
				{
					return GetFactorSevenDegreesOrLessForHip(effectiveArea);
				}
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.TwentySevenDegrees, (float)TolAngleRads))
				{
					return GetFactorOfSevenToTwentySevenDegreesForHipGable(effectiveArea);
				}
				return GetFactorLargerThanTwentySevenDegreesForHip(effectiveArea);
			case WindZoneRoofType.Gable:
			// MaxOfGableAndHip uses the Gable branch.
			case WindZoneRoofType.MaxOfGableAndHip:
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.SevenDegrees, (float)TolAngleRads))
				{
					return GetFactorOfSevenDegreesOrLessForGable(effectiveArea);
				}
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.TwentySevenDegrees, (float)TolAngleRads))
				{
					return GetFactorOfSevenToTwentySevenDegreesForHipGable(effectiveArea);
				}
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.FortyFiveDegrees, (float)TolAngleRads))
				{
					return GetFactorOfTwentySevenToFortyFiveDegreesOrLessForGable(effectiveArea);
				}
				return -1f;
			// Mono roofs use different band edges, at 3, 10 and 30 degrees.
			case WindZoneRoofType.MonoRoof:
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.ThreeDegrees, (float)TolAngleRads))
				{
					return GetFactorOfThreeDegreesOrLessForMonoRoof(effectiveArea);
				}
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.TenDegrees, (float)TolAngleRads))
				{
					return GetFactorThreeToTenDegreesForMonoRoof(effectiveArea);
				}
				if (Tolerance.IsLessThanOrEqual(base.Pitch, base.ThirtyDegrees, (float)TolAngleRads))
				{
					return GetFactorOfTenToThirtyDegreesForMonoRoof(effectiveArea);
				}
				return -1f;
			case WindZoneRoofType.EndVertical:
			// Parapets and vertical end walls use the wall table, which does not read the pitch.
			case WindZoneRoofType.Parapet:
				return GetFactorOfEndVertical(effectiveArea);
			default:
				return -1f;
			}
		}

		/// <summary>
		/// Zones R, S and C and their primed forms each have a plateau below a small area, another
		/// plateau above 10 square meters, and a linear ramp between them. For zone R at 5.625
		/// square meters the result is -1.8 + 0.3 * (5.625 - 1.25) / (10 - 1.25) = -1.65. Zones
		/// with no case here leave the result at 0. Hip and gable roofs at 7 degrees or less and
		/// mono roofs at 3 degrees or less also come here.
		/// </summary>
		private float GetFactorOfSevenDegreesOrLessForFlatRoof(float effectiveArea)
		{
			float a = 0f;
			switch (nbccZoneType)
			{
			case NBCCZoneType.R:
			case NBCCZoneType.RPrime:
				if (effectiveArea <= base.OnePointTwoFiveSqMeters)
				{
					a = -1.8f;
				}
				else if (effectiveArea > base.OnePointTwoFiveSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -1.8f + 0.3f * (effectiveArea - base.OnePointTwoFiveSqMeters) / (base.TenSqMeters - base.OnePointTwoFiveSqMeters);
				}
				else
				{
					a = -1.5f;
				}
				break;
			case NBCCZoneType.S:
			case NBCCZoneType.SPrime:
				if (effectiveArea <= base.SevenSqMeters)
				{
					a = -2.5f;
				}
				else if (effectiveArea > base.SevenSqMeters && effectiveArea <= base.TenSqMeters)
				{
					// For zone S at 8.5 square meters the result is -2.5 + 0.5 * (8.5 - 7) / 3 =
					// -2.25.
					a = -2.5f + 0.5f * (effectiveArea - base.SevenSqMeters) / (base.TenSqMeters - base.SevenSqMeters);
				}
				else
				{
					a = -2f;
				}
				break;
			case NBCCZoneType.C:
			case NBCCZoneType.CPrime:
				if (effectiveArea <= base.OnePointTwoFiveSqMeters)
				{
					a = -5.4f;
				}
				else if (effectiveArea > base.OnePointTwoFiveSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -5.4f + 3.4f * (effectiveArea - base.OnePointTwoFiveSqMeters) / (base.TenSqMeters - base.OnePointTwoFiveSqMeters);
				}
				else
				{
					a = -2f;
				}
				break;
			}
			// With an overhang, the value from the first switch is overwritten for R, S and C,
			// while primed zones keep it. R and S share one overhang table and C has its own.
			if (IsOverhangPresent)
			{
				switch (nbccZoneType)
				{
				case NBCCZoneType.R:
				case NBCCZoneType.S:
					if (effectiveArea <= base.OneSqMeters)
					{
						a = -3.2f;
						break;
					}
					if (effectiveArea > base.OneSqMeters && effectiveArea <= base.TenSqMeters)
					{
						a = -3.2f + 0.2f * (effectiveArea - base.OneSqMeters) / (base.TenSqMeters - base.OneSqMeters);
						break;
					}
					// This is a second ramp, from -3 at 10 square meters to -2 at 50. The first
					// ramp ends at -3.2 + 0.2 = -3, so the two ramps meet without a step.
					if (effectiveArea > base.TenSqMeters && effectiveArea <= base.FiftySqMeters)
					{
						a = -3f + 1f * (effectiveArea - base.TenSqMeters) / (base.FiftySqMeters - base.TenSqMeters);
						break;
					}
					a = -2f;
					break;
				case NBCCZoneType.C:
					if (effectiveArea <= base.OnePointTwoFiveSqMeters)
					{
						a = -5.4f;
					}
					else if (effectiveArea > base.OnePointTwoFiveSqMeters && effectiveArea <= base.TenSqMeters)
					{
						a = -5.4f + 3.9f * (effectiveArea - base.OnePointTwoFiveSqMeters) / (base.TenSqMeters - base.OnePointTwoFiveSqMeters);
					}
					else
					{
						a = -1.5f;
					}
					break;
				}
			}
			return a;
		}

		private float GetFactorSevenDegreesOrLessForHip(float effectiveArea)
		{
			return GetFactorOfSevenDegreesOrLessForFlatRoof(effectiveArea);
		}

		private float GetFactorLargerThanTwentySevenDegreesForHip(float effectiveArea)
		{
			return -1f;
		}

		/// <summary>
		/// This table is shared by flat, hip and gable roofs between 7 and 27 degrees. For zone S
		/// at 6.125 square meters the result is -3.6 + 1 * (6.125 - 2.25) / 7.75 = -3.1.
		/// </summary>
		private float GetFactorOfSevenToTwentySevenDegreesForHipGable(float effectiveArea)
		{
			float a = 0f;
			switch (nbccZoneType)
			{
			case NBCCZoneType.R:
			case NBCCZoneType.RPrime:
				if (effectiveArea <= base.OneSqMeters)
				{
					a = -2.4f;
				}
				else if (effectiveArea > base.OneSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -2.4f + 0.3f * (effectiveArea - base.OneSqMeters) / (base.TenSqMeters - base.OneSqMeters);
				}
				else
				{
					a = -2.1f;
				}
				break;
			case NBCCZoneType.S:
			case NBCCZoneType.SPrime:
				if (effectiveArea <= base.TwoPointTwoFiveSqMeters)
				{
					a = -3.6f;
				}
				else if (effectiveArea > base.TwoPointTwoFiveSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -3.6f + 1f * (effectiveArea - base.TwoPointTwoFiveSqMeters) / (base.TenSqMeters - base.TwoPointTwoFiveSqMeters);
				}
				else
				{
					a = -2.6f;
				}
				break;
			case NBCCZoneType.C:
			case NBCCZoneType.CPrime:
				if (effectiveArea <= base.OnePointTwoFiveSqMeters)
				{
					a = -5f;
				}
				else if (effectiveArea > base.OnePointTwoFiveSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -5f + 1f * (effectiveArea - base.OnePointTwoFiveSqMeters) / (base.TenSqMeters - base.OnePointTwoFiveSqMeters);
				}
				else
				{
					a = -4f;
				}
				break;
			}
			// With an overhang, R and S become constants that do not depend on area, and C uses a
			// steeper ramp from -7 to -4.6. Primed zones keep their earlier value.
			if (IsOverhangPresent)
			{
				switch (nbccZoneType)
				{
				case NBCCZoneType.R:
					a = -1.7f;
					break;
				case NBCCZoneType.S:
					a = -4.2f;
					break;
				case NBCCZoneType.C:
					if (effectiveArea <= base.OnePointTwoFiveSqMeters)
					{
						a = -7f;
					}
					else if (effectiveArea > base.OnePointTwoFiveSqMeters && effectiveArea <= base.TenSqMeters)
					{
						a = -7f + 2.4f * (effectiveArea - base.OnePointTwoFiveSqMeters) / (base.TenSqMeters - base.OnePointTwoFiveSqMeters);
					}
					else
					{
						a = -4.6f;
					}
					break;
				}
			}
			return a;
		}

		private float GetFactorOfSevenDegreesOrLessForGable(float effectiveArea)
		{
			return GetFactorOfSevenDegreesOrLessForFlatRoof(effectiveArea);
		}

		/// <summary>
		/// Gable and flat roofs between 27 and 45 degrees use this table. R's ramp runs from 1.5 to
		/// 11 square meters instead of ending at 10, and S and C share one table.
		/// </summary>
		private float GetFactorOfTwentySevenToFortyFiveDegreesOrLessForGable(float effectiveArea)
		{
			float a = 0f;
			switch (nbccZoneType)
			{
			case NBCCZoneType.R:
			case NBCCZoneType.RPrime:
				if (effectiveArea <= base.OnePointFiveSqMeters)
				{
					a = -1.8f;
				}
				else if (effectiveArea > base.OnePointFiveSqMeters && effectiveArea <= base.ElevenSqMeters)
				{
					a = -1.8f + 0.3f * (effectiveArea - base.OnePointFiveSqMeters) / (base.ElevenSqMeters - base.OnePointFiveSqMeters);
				}
				else
				{
					a = -1.5f;
				}
				break;
			case NBCCZoneType.S:
			case NBCCZoneType.C:
			case NBCCZoneType.SPrime:
			case NBCCZoneType.CPrime:
				if (effectiveArea <= base.OneSqMeters)
				{
					a = -2.1f;
				}
				else if (effectiveArea > base.OneSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -2.1f + 0.25f * (effectiveArea - base.OneSqMeters) / (base.TenSqMeters - base.OneSqMeters);
				}
				else
				{
					a = -1.85f;
				}
				break;
			}
			// With an overhang, S and C use a ramp from -3.9 to -3.4 in place of the shared one,
			// and R becomes a constant -1.8.
			if (IsOverhangPresent)
			{
				switch (nbccZoneType)
				{
				case NBCCZoneType.R:
					a = -1.8f;
					break;
				case NBCCZoneType.S:
				case NBCCZoneType.C:
					if (effectiveArea <= base.OnePointFiveSqMeters)
					{
						a = -3.9f;
					}
					else if (effectiveArea > base.OnePointFiveSqMeters && effectiveArea <= base.TenSqMeters)
					{
						a = -3.9f + 0.5f * (effectiveArea - base.OnePointFiveSqMeters) / (base.TenSqMeters - base.OnePointFiveSqMeters);
					}
					else
					{
						a = -3.4f;
					}
					break;
				}
			}
			return a;
		}

		private float GetFactorOfThreeDegreesOrLessForMonoRoof(float effectiveArea)
		{
			return GetFactorOfSevenDegreesOrLessForFlatRoof(effectiveArea);
		}

		/// <summary>
		/// Mono roofs between 3 and 10 degrees have no overhang step. The R group is a constant -2,
		/// and the S group, SPrime, the C group and CPrime each have their own thresholds.
		/// </summary>
		private float GetFactorThreeToTenDegreesForMonoRoof(float effectiveArea)
		{
			float a = 0f;
			switch (nbccZoneType)
			{
			case NBCCZoneType.R:
			case NBCCZoneType.RPrime:
			case NBCCZoneType.OR:
				a = -2f;
				break;
			case NBCCZoneType.S:
			case NBCCZoneType.OS:
			case NBCCZoneType.OSPrime:
				if (effectiveArea <= base.TwoSqMeters)
				{
					a = -2.6f;
				}
				else if (effectiveArea > base.TwoSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -2.6f + 0.1f * (effectiveArea - base.TwoSqMeters) / (base.TenSqMeters - base.TwoSqMeters);
				}
				else
				{
					a = -2.5f;
				}
				break;
			case NBCCZoneType.SPrime:
				if (effectiveArea <= base.OnePointFiveSqMeters)
				{
					a = -3.1f;
				}
				else if (effectiveArea > base.OnePointFiveSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -3.1f + 0.4f * (effectiveArea - base.OnePointFiveSqMeters) / (base.TenSqMeters - base.OnePointFiveSqMeters);
				}
				else
				{
					a = -2.7f;
				}
				break;
			case NBCCZoneType.C:
			case NBCCZoneType.OC:
			case NBCCZoneType.OCPrime:
				if (effectiveArea <= base.OnePointTwoFiveSqMeters)
				{
					a = -3.5f;
				}
				else if (effectiveArea > base.OnePointTwoFiveSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -3.5f + 1f * (effectiveArea - base.OnePointTwoFiveSqMeters) / (base.TenSqMeters - base.OnePointTwoFiveSqMeters);
				}
				else
				{
					a = -2.5f;
				}
				break;
			case NBCCZoneType.CPrime:
				if (effectiveArea <= base.OneSqMeters)
				{
					a = -5f;
				}
				else if (effectiveArea > base.OneSqMeters && effectiveArea <= base.TenSqMeters)
				{
					// At 5.5 square meters the result is -5 + 2 * (5.5 - 1) / 9 = -4.
					a = -5f + 2f * (effectiveArea - base.OneSqMeters) / (base.TenSqMeters - base.OneSqMeters);
				}
				else
				{
					a = -3f;
				}
				break;
			}
			return a;
		}

		/// <summary>
		/// Between 10 and 30 degrees, the S and C ramps end at 9 and 8 square meters instead of 10.
		/// For zone C at 4.25 square meters the result is -5.5 + 2.7 * (4.25 - 0.5) / 7.5 = -4.15.
		/// </summary>
		private float GetFactorOfTenToThirtyDegreesForMonoRoof(float effectiveArea)
		{
			float a = 0f;
			switch (nbccZoneType)
			{
			case NBCCZoneType.R:
			case NBCCZoneType.RPrime:
			case NBCCZoneType.OR:
				if (effectiveArea <= base.OneSqMeters)
				{
					a = -2.6f;
				}
				else if (effectiveArea > base.OneSqMeters && effectiveArea <= base.TenSqMeters)
				{
					a = -2.6f + 0.6f * (effectiveArea - base.OneSqMeters) / (base.TenSqMeters - base.OneSqMeters);
				}
				else
				{
					a = -2f;
				}
				break;
			case NBCCZoneType.S:
			case NBCCZoneType.SPrime:
			case NBCCZoneType.OS:
			case NBCCZoneType.OSPrime:
				if (effectiveArea <= base.ZeroPointSevenSqMeters)
				{
					a = -3f;
				}
				else if (effectiveArea > base.ZeroPointSevenSqMeters && effectiveArea <= base.NineSqMeters)
				{
					a = -3f + 0.7f * (effectiveArea - base.ZeroPointSevenSqMeters) / (base.NineSqMeters - base.ZeroPointSevenSqMeters);
				}
				else
				{
					a = -2.3f;
				}
				break;
			case NBCCZoneType.C:
			case NBCCZoneType.CPrime:
			case NBCCZoneType.OC:
			case NBCCZoneType.OCPrime:
				if (effectiveArea <= base.ZeroPointFiveSqMeters)
				{
					a = -5.5f;
				}
				else if (effectiveArea > base.ZeroPointFiveSqMeters && effectiveArea <= base.EightSqMeters)
				{
					a = -5.5f + 2.7f * (effectiveArea - base.ZeroPointFiveSqMeters) / (base.EightSqMeters - base.ZeroPointFiveSqMeters);
				}
				else
				{
					a = -2.8f;
				}
				break;
			}
			return a;
		}

		/// <summary>
		/// Wall factors for zones E and W ramp from 1 to 50 square meters, and both end at -1.5.
		/// The middle test needs no lower bound because the first branch already took areas of 1 or
		/// less. Any other zone gives 0.
		/// </summary>
		private float GetFactorOfEndVertical(float effectiveArea)
		{
			float a = 0f;
			switch (nbccZoneType)
			{
			case NBCCZoneType.E:
				if (effectiveArea <= base.OneSqMeters)
				{
					a = -2.15f;
				}
				else if (effectiveArea <= base.FiftySqMeters)
				{
					// At 25.5 square meters the result is -2.15 + 0.65 * 24.5 / 49 = -1.825.
					a = -2.15f + 0.65f * (effectiveArea - base.OneSqMeters) / (base.FiftySqMeters - base.OneSqMeters);
				}
				else
				{
					a = -1.5f;
				}
				break;
			case NBCCZoneType.W:
				if (effectiveArea <= base.OneSqMeters)
				{
					a = -1.85f;
				}
				else if (effectiveArea <= base.FiftySqMeters)
				{
					a = -1.85f + 0.35f * (effectiveArea - base.OneSqMeters) / (base.FiftySqMeters - base.OneSqMeters);
				}
				else
				{
					a = -1.5f;
				}
				break;
			}
			return a;
		}

		private float GetPositiveWallCoefficientForOverhangs(float effectiveArea)
		{
			return 0f;
		}
	}
}
