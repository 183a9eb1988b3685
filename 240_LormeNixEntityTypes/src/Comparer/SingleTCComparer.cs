/*
 * Marks a truss as having a single top chord when its top chord list holds exactly one segment.
 * Zero segments, or two or more, give NotEqual, and a missing list gives Unknown.
 */
using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SingleTCComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SingleTC;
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
			if (trussTypeData.TopChordData.Count != 1)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
