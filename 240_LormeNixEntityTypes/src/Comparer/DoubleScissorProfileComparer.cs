/*
 * Counts peaks in the bottom chord, where a peak is a rising angle directly followed by a falling
 * one, and reports a double scissor profile when there are at least two. At least four bottom
 * segments are required, since two peaks need two separate rise-then-fall pairs.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
	internal class DoubleScissorProfileComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.DoubleScissorProfile;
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
			ITrussTypeData trussTypeData = data as ITrussTypeData;
			if (trussTypeData.BottomChordData == null)
			{
				return ComparerResult.Unknown;
			}
			if (trussTypeData.BottomChordData.Count < 4)
			{
				return ComparerResult.NotEqual;
			}
			List<float> chordAngles = GeometryHelper.GetChordAngles(trussTypeData.BottomChordData, false);
			float previousAngle = 0f;
			// Unlike the single scissor check, this loop does not stop early; angle classes up,
			// down, up, down count two peaks and give Equal.
			int peakCount = 0;
			for (int i = 0; i < chordAngles.Count; i++)
			{
				float angle = chordAngles[i];
				if (GeometryHelper.IsUpwardAnglePitch(previousAngle) && GeometryHelper.IsDownwardAnglePitch(angle))
				{
					peakCount++;
				}
				previousAngle = angle;
			}
			if (peakCount < 2)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
