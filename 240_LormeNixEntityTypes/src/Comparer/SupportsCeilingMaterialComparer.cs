/*
 * Turns the truss's nullable ceiling-material flag into a comparer result: true is Equal and false
 * is NotEqual.
 */
using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SupportsCeilingMaterialComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SupportsCeilingMaterial;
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
			// An unset flag is Unknown, the same as missing basic data or input that is not truss
			// data, so only a stated value can give Equal or NotEqual.
			if (trussTypeData.BasicTrussTypeData == null || !trussTypeData.BasicTrussTypeData.SupportsCeilingMaterial.HasValue)
			{
				return ComparerResult.Unknown;
			}
			if (!trussTypeData.BasicTrussTypeData.SupportsCeilingMaterial.Value)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
