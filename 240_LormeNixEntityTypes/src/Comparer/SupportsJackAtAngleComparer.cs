/*
 * Reports whether a truss carries at least one jack truss at an angle not close to any of four
 * fixed angles. It scans the supported connections and returns Equal at the first match. Otherwise
 * it returns NotEqual, which includes the case of an empty list.
 */
using LormeNix.EntityTypes;
using LormeNix.Geometry.Utilities;
using System;

namespace LormeNix.EntityTypes.Comparer
{
	internal class SupportsJackAtAngleComparer : IEntityTypeSupportPropertyComparer, IEntityTypePropertyComparer
	{
		public EntityTypeProperty PropertyType
		{
			get
			{
				return EntityTypeProperty.SupportsJackTrussAtAngle;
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
			if (trussTypeData.SupportedEntityData.Count <= 0)
			{
				return ComparerResult.NotEqual;
			}
			foreach (IEntityConnection supportedEntityDatum in trussTypeData.SupportedEntityData)
			{
				if (supportedEntityDatum.ConnectedEntity != null && supportedEntityDatum.ConnectedEntity is ITrussTypeBasicData)
				{
					ITrussTypeBasicData trussTypeBasicData = supportedEntityDatum.ConnectedEntity as ITrussTypeBasicData;
					// A connection counts only if its entity is truss basic data whose class has
					// the jack flag set true. Its angle must also be more than
					// Tolerance.LargeAngle away from π/2, π, 4.712389 and 2π. For example, a jack
					// at exactly π/2 never matches, whatever the tolerance.
					if (trussTypeBasicData.TrussClass != null && trussTypeBasicData.TrussClass.IsJackTruss.HasValue && trussTypeBasicData.TrussClass.IsJackTruss.Value && !Angles.AreAnglesTheSame(supportedEntityDatum.AngleToConnectedEntity, (float)Math.PI / 2f, Tolerance.LargeAngle) && !Angles.AreAnglesTheSame(supportedEntityDatum.AngleToConnectedEntity, (float)Math.PI, Tolerance.LargeAngle) && !Angles.AreAnglesTheSame(supportedEntityDatum.AngleToConnectedEntity, 4.712389f, Tolerance.LargeAngle) && !Angles.AreAnglesTheSame(supportedEntityDatum.AngleToConnectedEntity, (float)Math.PI * 2f, Tolerance.LargeAngle))
					{
						return ComparerResult.Equal;
					}
				}
			}
			return ComparerResult.NotEqual;
		}
	}
}
