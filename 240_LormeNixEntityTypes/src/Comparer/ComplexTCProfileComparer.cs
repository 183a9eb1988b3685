/*
 * Classes a truss top chord as a complex profile by segment count alone: more than eight top chord
 * segments gives Equal.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
	internal class ComplexTCProfileComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.ComplexTCProfile;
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
			// For example, nine segments give Equal while eight give NotEqual; an empty list also
			// gives NotEqual, while a null list has already returned Unknown.
			if (!(trussTypeData.TopChordData.Count > 8))
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
