/*
 * Turns the truss's nullable floor-material flag into a comparer result: true is Equal and false
 * is NotEqual.
 */
using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SupportsFloorMaterialComparer : IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SupportsFloorMaterial;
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
			// Missing basic data and an unset flag both give Unknown, just as input that is not
			// truss data does, so only an explicit value decides.
			if (trussTypeData.BasicTrussTypeData == null || !trussTypeData.BasicTrussTypeData.SupportsFloorMaterial.HasValue)
			{
				return ComparerResult.Unknown;
			}
			if (!trussTypeData.BasicTrussTypeData.SupportsFloorMaterial.Value)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
