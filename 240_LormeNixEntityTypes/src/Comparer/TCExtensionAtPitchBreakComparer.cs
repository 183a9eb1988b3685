/*
 * Finds a break in the top chord where two neighbouring segments change pitch but do not meet: the
 * end of one and the start of the next lie farther apart than a 1.75-inch tolerance. Any pair that
 * includes a vertical segment is skipped.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes.Comparer
{
	internal class TCExtensionAtPitchBreakComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.TCExtensionAtPitchBreak;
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
			if (trussTypeData.TopChordData == null)
			{
				return ComparerResult.Unknown;
			}
			int count = trussTypeData.TopChordData.Count;
			if (count < 2)
			{
				return ComparerResult.NotEqual;
			}
			float tolerance = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1.75f, LengthMeasurementUnit.Inch);
			// Pairs are checked in order and the first qualifying one gives Equal; for example, a
			// pitch change with a 3-inch gap between the segments counts, while the same change
			// with a 1-inch gap does not.
			for (int i = 1; i < count; i++)
			{
				ITrussChordData previousChord = trussTypeData.TopChordData[i - 1];
				ITrussChordData currentChord = trussTypeData.TopChordData[i];
				if (!GeometryHelper.IsVerticalPitch(previousChord.Pitch) && !GeometryHelper.IsVerticalPitch(currentChord.Pitch) && !GeometryHelper.IsSamePitch(previousChord.Pitch, currentChord.Pitch) && !Point2DUtils.AreSamePoint(previousChord.EndPoint, currentChord.StartPoint, tolerance))
				{
					return ComparerResult.Equal;
				}
			}
			return ComparerResult.NotEqual;
		}
	}
}
