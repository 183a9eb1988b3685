/*
 * Reads a truss's girder flag from its extra data and maps it to a comparer result: true gives
 * Equal and false gives NotEqual.
 */
using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes.Comparer
{
	internal class CarriesOtherEntitiesComparer : IEntityTypeSupportPropertyComparer, IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.CarriesOtherEntities;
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
			// A missing extra-data block and an unset girder flag are both Unknown, so only an
			// explicitly set flag decides Equal or NotEqual.
			if (trussTypeData.ExtraTrussTypeData == null || !trussTypeData.ExtraTrussTypeData.GirderProperty.HasValue)
			{
				return ComparerResult.Unknown;
			}
			if (!trussTypeData.ExtraTrussTypeData.GirderProperty.Value)
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
