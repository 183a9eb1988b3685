/*
 * Tests for a scissor truss by comparing top and bottom chord slopes at matching positions. Only
 * four segment layouts qualify. For those, both chords must rise on the first side with the top
 * steeper, and the second side is then checked according to the bottom segment count.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
	internal class ScissorProfileComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.ScissorProfile;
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
			if (trussTypeData.TopChordData == null || trussTypeData.BottomChordData == null)
			{
				return ComparerResult.Unknown;
			}
			int topCount = trussTypeData.TopChordData.Count;
			int bottomCount = trussTypeData.BottomChordData.Count;
			// The allowed (bottom, top) segment counts are (1,1), (1,2), (2,2) and (2,3); any
			// other layout, such as three bottom segments, is NotEqual.
			if ((bottomCount != 1 || topCount != 1) && (bottomCount != 1 || topCount != 2) && (bottomCount != 2 || topCount != 2) && (bottomCount != 2 || topCount != 3))
			{
				return ComparerResult.NotEqual;
			}
			bool isScissor = false;
			// The flip reported by the top chord call is passed as the reverse argument of the
			// bottom chord call, which ties the bottom angles to the top chord's orientation.
			List<float> topAngles = GeometryHelper.GetChordAnglesIncreasing(trussTypeData.TopChordData, out var flipped);
			List<float> bottomAngles = GeometryHelper.GetChordAngles(trussTypeData.BottomChordData, flipped);
			// A flat middle top segment is dropped and topCount is reduced, so layout (2,3) is
			// then judged as (2,2).
			if (topAngles.Count == 3 && GeometryHelper.IsHorizontalPitch(topAngles[1]))
			{
				topAngles.RemoveAt(1);
				topCount--;
			}
			isScissor = GeometryHelper.IsUpwardAnglePitch(topAngles[0]) && GeometryHelper.IsUpwardAnglePitch(bottomAngles[0]) && GeometryHelper.IsSteeperPitch(topAngles[0], bottomAngles[0]);
			if (isScissor)
			{
				if (bottomCount == 1)
				{
					// With one bottom segment and two top segments, the second top segment must be
					// flat; with one segment of each, the first-side test alone decides.
					if (topCount == 2)
					{
						isScissor = GeometryHelper.IsHorizontalPitch(topAngles[1]);
					}
				}
				else
				{
					// With two bottom segments both sides must fall, the top more steeply than the
					// bottom. Three top segments are left only when the middle one is not flat: no scissor.
					isScissor = topCount == 2 && GeometryHelper.IsDownwardAnglePitch(topAngles[1]) && GeometryHelper.IsDownwardAnglePitch(bottomAngles[1]) && GeometryHelper.IsSteeperPitch(topAngles[1], bottomAngles[1]);
				}
			}
			if (!isScissor)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
