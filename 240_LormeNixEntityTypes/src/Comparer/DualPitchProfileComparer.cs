/*
 * Decides whether a top chord has two differing pitches. It takes two segments, or three segments
 * with a flat or vertical middle segment that is dropped, and requires them to rise then fall with
 * pitches that are not mirror images. Other segment counts give NotEqual.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
	internal class DualPitchProfileComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.DualPitchProfile;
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
			if (data == null || !(data is ITrussTypeData))
			{
				return ComparerResult.Unknown;
			}
			ITrussTypeData trussTypeData = (ITrussTypeData)data;
			if (trussTypeData.TopChordData == null)
			{
				return ComparerResult.Unknown;
			}
			if (trussTypeData.TopChordData.Count < 2 || trussTypeData.TopChordData.Count > 3)
			{
				return ComparerResult.NotEqual;
			}
			bool isDualPitch = false;
			List<float> pitches = new List<float>();
			foreach (ITrussChordData topChordDatum in trussTypeData.TopChordData)
			{
				pitches.Add(topChordDatum.Pitch);
			}
			// With three pitches and a sloped middle, nothing is removed and the count stays at
			// three, so the two-pitch test is skipped and the result is NotEqual.
			if (pitches.Count == 3)
			{
				if (GeometryHelper.IsHorizontalPitch(pitches[1]) || GeometryHelper.IsVerticalPitch(pitches[1]))
				{
					pitches.RemoveAt(1);
				}
			}
			if (pitches.Count == 2)
			{
				// Slopes that are the same pitch in opposite directions are excluded, so only a
				// rise and a fall of different steepness count.
				isDualPitch = GeometryHelper.IsUpwardAnglePitch(pitches[0]) && GeometryHelper.IsDownwardAnglePitch(pitches[1]) && !GeometryHelper.IsSamePitchInOppositeDirection(pitches[0], pitches[1]);
			}
			if (!isDualPitch)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
