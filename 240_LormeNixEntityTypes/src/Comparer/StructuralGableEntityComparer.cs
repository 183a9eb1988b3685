/*
 * Decides whether truss data is a structural gable: a gable, of a type other than None, for which
 * ComparerHelper.IsTrussMostlySupported returns false. It needs the same inputs as the supported
 * gable check, including SupportedGablePercentage, but turns the helper's answer the other way
 * round.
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
    /// Check wheter the other given entity is a structural gable truss.
    /// </summary>
    internal class StructuralGableEntityComparer : IEntityTypeSupportPropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsStructuralGable;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.Middle;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Supporting-entity data, the gable flag, the gable type, the span and the supported
            // percentage must all be set; any gap gives Unknown before the helper is called.
            if (model.SupportingEntityData == null || model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsGable.HasValue
                || model.ExtraTrussTypeData == null || !model.ExtraTrussTypeData.GableType.HasValue || !model.ExtraTrussTypeData.Span.HasValue || !model.ExtraTrussTypeData.SupportedGablePercentage.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsGable.Value || model.ExtraTrussTypeData.GableType.Value == GableType.None)
            {
                return ComparerResult.NotEqual;
            }

            // A helper answer of true yields NotEqual here, the reverse of what the supported
            // gable comparer returns for the same answer.
            if (ComparerHelper.IsTrussMostlySupported(model, model.ExtraTrussTypeData.Span.Value, model.ExtraTrussTypeData.SupportedGablePercentage.Value))
            {
                return ComparerResult.NotEqual;
            }
               
            return ComparerResult.Equal;
        }
    }
}
