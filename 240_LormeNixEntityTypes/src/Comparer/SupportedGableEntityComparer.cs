/*
 * Decides whether truss data is a supported gable: the truss class must be a gable, the gable type
 * must not be None, and ComparerHelper.IsTrussMostlySupported must accept the span and the
 * supported gable percentage.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using LormeNix.EntityTypes.Utility;
using System;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a supported gable truss.
    /// </summary>
    internal class SupportedGableEntityComparer : IEntityTypeSupportPropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsSupportedGable;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.Middle;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Supporting-entity data, IsGable, GableType, Span and SupportedGablePercentage must
            // all be present, because the helper call needs the model, the span and the
            // percentage; a missing one gives Unknown.
            if (model.SupportingEntityData == null || model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsGable.HasValue
                || model.ExtraTrussTypeData == null || !model.ExtraTrussTypeData.GableType.HasValue || !model.ExtraTrussTypeData.Span.HasValue || !model.ExtraTrussTypeData.SupportedGablePercentage.HasValue)
            {
                return ComparerResult.Unknown;
            }

            // For example, IsGable true with GableType None returns NotEqual without consulting
            // support at all.
            if (!model.BasicTrussTypeData.TrussClass.IsGable.Value || model.ExtraTrussTypeData.GableType.Value == GableType.None)
            {
                return ComparerResult.NotEqual;
            }

            if (ComparerHelper.IsTrussMostlySupported(model, model.ExtraTrussTypeData.Span.Value, model.ExtraTrussTypeData.SupportedGablePercentage.Value))
            {
                return ComparerResult.Equal;
            }

            return ComparerResult.NotEqual;
        }
    }
}
