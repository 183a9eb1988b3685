/*
 * Detects a scissor shape anywhere in the bottom chord. It turns the bottom chord segments into
 * angles through GeometryHelper and looks for a rising angle directly followed by a falling one. A
 * truss with fewer than two bottom segments cannot hold that pair and is NotEqual.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
	internal class ContainsScissorProfileComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.ContainsScissorProfile;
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
			if (trussTypeData.BottomChordData.Count < 2)
			{
				return ComparerResult.NotEqual;
			}
			bool containsScissor = false;
			List<float> chordAngles = GeometryHelper.GetChordAngles(trussTypeData.BottomChordData, reverse: false);
			// The first angle is paired with this starting value of 0, so whether the first
			// segment alone can complete a peak depends on how GeometryHelper classes a zero
			// pitch.
			float previousAngle = 0f;
			foreach (float item in chordAngles)
			{
				if (GeometryHelper.IsUpwardAnglePitch(previousAngle) && GeometryHelper.IsDownwardAnglePitch(item))
				{
					containsScissor = true;
					break;
				}
				previousAngle = item;
			}
			if (!containsScissor)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
