/*
 * Decides whether a roof truss is held, at the end away from its heel, by a skewed butt connection
 * to a jack truss or a qualifying single-member truss. It derives the heel side from the first top
 * chord segment, checks the chord profile and end shape, then tests the support lying farthest
 * toward the non-heel end. Any failed step, or an unset roof flag, leaves NotEqual.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SupportedByHipAtNonHeelEndComparer : IEntityTypeSupportPropertyComparer, IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SupportedByHipAtNonHeelEnd;
			}
		}

		public ComparePrecedenceHint ComparePrecedence
		{
			get
			{
				return ComparePrecedenceHint.Middle;
			}
		}

		public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
		{
			if (!(data as ITrussTypeData is ITrussTypeData trussTypeData))
			{
				return ComparerResult.Unknown;
			}
			if (trussTypeData.BasicTrussTypeData == null || trussTypeData.SupportingEntityData == null || trussTypeData.TopChordData == null)
			{
				return ComparerResult.Unknown;
			}
			ComparerResult result = ComparerResult.NotEqual;
			if (!trussTypeData.BasicTrussTypeData.IsPartOfRoof.GetValueOrDefault())
			{
				return result;
			}
			int count = trussTypeData.TopChordData.Count;
			if (count < 1)
			{
				return result;
			}
			ITrussChordData trussChordData = trussTypeData.TopChordData[0];
			if (GeometryHelper.IsVerticalPitch(trussChordData.Pitch) || GeometryHelper.IsDownwardAnglePitch(trussChordData.Pitch))
			{
				return result;
			}
			if (count == 2 && GeometryHelper.IsVerticalPitch(trussTypeData.TopChordData[1].Pitch))
			{
				return result;
			}
			// The first segment is neither vertical nor falling at this point; a rising one puts
			// the heel on the left, otherwise every later segment must fall.
			bool heelEndOnLeft = GeometryHelper.IsUpwardAnglePitch(trussChordData.Pitch);
			float tolerance = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f, LengthMeasurementUnit.Millimeter);
			bool isSuitableProfile = true;
			if (count > 1)
			{
				int lastIndex = count - 1;
				// Only one index may hold a vertical segment: the second-to-last when the heel is
				// on the left, and index 1 otherwise; with four segments and the heel on the left,
				// that is index 2.
				int verticalIndex = (heelEndOnLeft ? (lastIndex - 1) : 1);
				for (int i = 1; i < count && isSuitableProfile; i++)
				{
					float pitch = trussTypeData.TopChordData[i].Pitch;
					if (heelEndOnLeft)
					{
						// With the heel on the left, each later segment must rise, except that the
						// last may be flat and the one at verticalIndex may be vertical; the loop
						// condition stops at the first failure.
						isSuitableProfile = GeometryHelper.IsUpwardAnglePitch(pitch) || (i == lastIndex && GeometryHelper.IsHorizontalPitch(pitch)) || (i == verticalIndex && GeometryHelper.IsVerticalPitch(pitch));
						continue;
					}
					isSuitableProfile = GeometryHelper.IsDownwardAnglePitch(pitch) || (i == verticalIndex && GeometryHelper.IsVerticalPitch(pitch));
				}
			}
			if (isSuitableProfile && trussTypeData.BottomChordData != null && trussTypeData.BottomChordData.Count > 0 && (trussTypeData.BasicTrussTypeData.TrussClass == null || !trussTypeData.BasicTrussTypeData.TrussClass.IsSingleMember.GetValueOrDefault()))
			{
				Point2D topEndPoint = (heelEndOnLeft ? trussTypeData.TopChordData[count - 1].EndPoint : trussTypeData.TopChordData[0].StartPoint);
				Point2D bottomEndPoint = (heelEndOnLeft ? trussTypeData.BottomChordData[trussTypeData.BottomChordData.Count - 1].EndPoint : trussTypeData.BottomChordData[0].StartPoint);
				// Unless the truss is single-member or has no bottom chord, its top chord end must
				// lie within 1 mm horizontally of the bottom chord end and at least 1 mm above it.
				if (Math.Abs(topEndPoint.X - bottomEndPoint.X) > tolerance || topEndPoint.Y < bottomEndPoint.Y + tolerance)
				{
					isSuitableProfile = false;
				}
			}
			if (isSuitableProfile)
			{
				IEntityConnection outermostSupport = null;
				foreach (IEntityConnection supportingEntityDatum in trussTypeData.SupportingEntityData)
				{
					// The largest X wins when the heel is on the left and the smallest X
					// otherwise; supports without a connected entity are skipped, and ties keep
					// the earlier support.
					if (supportingEntityDatum.ConnectedEntity != null && (outermostSupport == null || (heelEndOnLeft && outermostSupport.Location.X < supportingEntityDatum.Location.X) || (!heelEndOnLeft && outermostSupport.Location.X > supportingEntityDatum.Location.X)))
					{
						outermostSupport = supportingEntityDatum;
					}
				}
				if (outermostSupport != null && outermostSupport.ConnectedEntity is ITrussTypeBasicData && outermostSupport.Type == BearingType.Butt)
				{
					ITrussTypeBasicData trussTypeBasicData = outermostSupport.ConnectedEntity as ITrussTypeBasicData;
					if (trussTypeBasicData.TrussClass != null && SuitableNonHeelEndSupporter(trussTypeBasicData.TrussClass))
					{
						float rightAngle = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>((float)Math.PI / 2f, AngleMeasurementUnit.Radians);
						float angle = Math.Abs(outermostSupport.AngleToConnectedEntity);
						// Folding the angle into one right angle puts every square connection near
						// 0 or the right angle: π leaves 0 and fails, while 3π/4 leaves π/4,
						// midway between the two limits.
						angle %= rightAngle;
						if (angle > Tolerance.LargeAngle && angle < rightAngle - Tolerance.LargeAngle)
						{
							result = ComparerResult.Equal;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Accepts a jack truss, or a single-member truss known not to be blocking, or one known
		/// not to be fascia; an unset flag makes its own test fail.
		/// </summary>
		private static bool SuitableNonHeelEndSupporter(ITrussTypeClassData trussClass)
		{
			if (trussClass.IsJackTruss.GetValueOrDefault())
			{
				return true;
			}
			if (trussClass.IsSingleMember.HasValue && trussClass.IsBlocking.HasValue && trussClass.IsSingleMember.Value && !trussClass.IsBlocking.Value)
			{
				return true;
			}
			if (trussClass.IsSingleMember.HasValue && trussClass.IsFascia.HasValue && trussClass.IsSingleMember.Value && !trussClass.IsFascia.Value)
			{
				return true;
			}
			return false;
		}
	}
}
