/*
 * Checks whether a truss carries supported entities on both of its sides, judged by each
 * connection's angle. An angle strictly between 0 and π counts for one side, and one strictly
 * between π and 2π counts for the other. Fewer than two connections give NotEqual at once.
 */
using LormeNix.EntityTypes;
using System;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SupportsEntitiesOnBothSidesComparer : IEntityTypeSupportPropertyComparer, IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SupportsEntitiesOnBothSides;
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
			if (trussTypeData.SupportedEntityData == null)
			{
				return ComparerResult.Unknown;
			}
			if (trussTypeData.SupportedEntityData.Count < 2)
			{
				return ComparerResult.NotEqual;
			}
			bool supportsOnSecondSide = false;
			bool supportsOnFirstSide = false;
			foreach (IEntityConnection supportedEntityDatum in trussTypeData.SupportedEntityData)
			{
				// Angles of exactly 0, π or 2π, or outside 0 to 2π, count for neither side; for
				// example, angles 1.0 and 4.0 give Equal, while 1.0 and π give NotEqual.
				if (supportedEntityDatum.AngleToConnectedEntity > 0f && supportedEntityDatum.AngleToConnectedEntity < (float)Math.PI)
				{
					supportsOnFirstSide = true;
				}
				else if (supportedEntityDatum.AngleToConnectedEntity > (float)Math.PI && supportedEntityDatum.AngleToConnectedEntity < (float)Math.PI * 2f)
				{
					supportsOnSecondSide = true;
				}
				if (supportsOnSecondSide && supportsOnFirstSide)
				{
					break;
				}
			}
			if (!(supportsOnSecondSide && supportsOnFirstSide))
			{
				return ComparerResult.NotEqual;
			}
			return ComparerResult.Equal;
		}
	}
}
