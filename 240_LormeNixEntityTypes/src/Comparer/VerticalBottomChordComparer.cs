/*
 * Reports whether any bottom chord segment is a tall vertical piece: its pitch is vertical and its
 * start and end heights differ by more than 3.5 inches.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry.Utilities;
using System;

namespace LormeNix.EntityTypes.Comparer
{
	internal class VerticalBottomChordComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.VerticalBottomChord;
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
			if (trussTypeData.BottomChordData == null)
			{
				return ComparerResult.Unknown;
			}
			bool result = false;
			foreach (ITrussChordData bottomChordDatum in trussTypeData.BottomChordData)
			{
				// For example, a vertical segment 4 inches tall counts and one 2 inches tall does
				// not; an empty bottom chord list gives NotEqual, and a missing one gives Unknown.
				if (GeometryHelper.IsVerticalPitch(bottomChordDatum.Pitch) && Math.Abs(bottomChordDatum.StartPoint.Y - bottomChordDatum.EndPoint.Y) > Tolerance.ConvertFromInches(3.5))
				{
					result = true;
					break;
				}
			}
			if (!result)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
