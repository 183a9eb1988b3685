/*
 * Decides whether truss data is an internal gable. The truss class must be a gable, the gable type
 * must not be None, and ComparerHelper must report the truss as mostly supported by an internal
 * wall over its span. Unlike the simple flag comparers, it also needs supporting-entity data and
 * extra truss data, and it reports Middle precedence.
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
    /// Check wheter the other given entity is an internal gable truss.
    /// </summary>
    internal class InternalGableEntityComparer : IEntityTypeSupportPropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsInternalGable;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.Middle;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Supporting-entity data, the gable flag, the gable type and the span must all be
            // present, since the helper call below uses the model and the span value.
            if (model.SupportingEntityData == null || model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsGable.HasValue
                || model.ExtraTrussTypeData == null || !model.ExtraTrussTypeData.GableType.HasValue || !model.ExtraTrussTypeData.Span.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsGable.Value || model.ExtraTrussTypeData.GableType.Value == GableType.None)
            {
                return ComparerResult.NotEqual;
            }

            if (ComparerHelper.IsTrussMostlySupportedByInternalWall(model, model.ExtraTrussTypeData.Span.Value))
            {
                return ComparerResult.Equal;
            }

            return ComparerResult.NotEqual;
        }
    }
}
