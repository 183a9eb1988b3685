/*
 * Looks for a step in the top chord. It needs two flat segments, each at least the configured
 * minimum length, whose start heights differ by more than the distance tolerance and by no more
 * than the configured maximum step height.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SteppedTCProfileComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SteppedTCProfile;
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
			if ((data as ITrussTypeData)?.TopChordData == null)
			{
				return ComparerResult.Unknown;
			}
			ITrussTypeData trussTypeData = data as ITrussTypeData;
			if (trussTypeData.TopChordData.Count < 2)
			{
				return ComparerResult.NotEqual;
			}
			bool result = false;
			ITrussChordData previousHorizontalSegment = null;
			foreach (ITrussChordData topChordDatum in trussTypeData.TopChordData)
			{
				if (Point2DUtils.GetDistPointPoint(topChordDatum.StartPoint, topChordDatum.EndPoint) < editorSettings.SteppedTCProfileMinHorizSegmentLength || !GeometryHelper.IsHorizontalPitch(topChordDatum.Pitch))
				{
					continue;
				}
				if (previousHorizontalSegment == null)
				{
					previousHorizontalSegment = topChordDatum;
					continue;
				}
				// With a maximum step of 12, flat runs starting at heights 100 and 106 give Equal,
				// while a run at 130 following one at 100 simply becomes the new reference.
				if (Math.Abs(topChordDatum.StartPoint.Y - previousHorizontalSegment.StartPoint.Y) <= editorSettings.SteppedTCProfileMaxStepHeight)
				{
					// The search ends at the first pair within the maximum, so if that pair lies
					// at equal height the result is NotEqual and later runs are not checked.
					result = Math.Abs(topChordDatum.StartPoint.Y - previousHorizontalSegment.StartPoint.Y) > Tolerance.Distance;
					break;
				}
				previousHorizontalSegment = topChordDatum;
			}
			if (!result)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
