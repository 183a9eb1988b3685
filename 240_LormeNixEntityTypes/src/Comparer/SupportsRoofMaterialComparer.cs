/*
 * Turns the truss's nullable roof-material flag into a comparer result: true is Equal and false is
 * NotEqual.
 */
using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SupportsRoofMaterialComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SupportsRoofMaterial;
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
			// An unset flag or missing basic data gives Unknown, the same as input that is not
			// truss data, so only an explicit value can give Equal or NotEqual.
			if (trussTypeData.BasicTrussTypeData == null || !trussTypeData.BasicTrussTypeData.SupportsRoofMaterial.HasValue)
			{
				return ComparerResult.Unknown;
			}
			if (!trussTypeData.BasicTrussTypeData.SupportsRoofMaterial.Value)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
