/*
 * Reports whether a truss's bottom chord is defined by a piggyback plane. It scans the bottom
 * chord plane list for any plane whose type is PiggybackPlane. Input that is not truss data, or a
 * truss with no plane list, gives Unknown rather than NotEqual.
 */
using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes.Comparer
{
	internal class BCDefinedByPiggyComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.BCDefinedByPiggy;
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
			if (trussTypeData.BottomChordPlaneData == null)
			{
				return ComparerResult.Unknown;
			}
			// NotEqual is the starting value, so an empty plane list, or one holding no piggyback
			// plane, ends as NotEqual.
			ComparerResult result = ComparerResult.NotEqual;
			if (trussTypeData.BottomChordPlaneData.Count > 0)
			{
				foreach (IPlaneData bottomChordPlaneDatum in trussTypeData.BottomChordPlaneData)
				{
					if (bottomChordPlaneDatum.Type == PlaneType.PiggybackPlane)
					{
						result = ComparerResult.Equal;
						break;
					}
				}
			}
			return result;
		}
	}
}
