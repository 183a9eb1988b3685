/*
 * Decides whether truss data is a louvered gable by requiring both the truss class gable flag and
 * a GableType of Louvered from the extra truss data. Unlike the supported and internal gable
 * checks, it needs no supporting-entity data or span.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a louvered gable truss.
    /// </summary>
    internal class LouveredGableEntityComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsLouveredGable;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.Middle;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Both sources must be present: BasicTrussTypeData with its TrussClass and IsGable,
            // and ExtraTrussTypeData with GableType; a gap in either gives Unknown.
            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsGable.HasValue
                || model.ExtraTrussTypeData == null || !model.ExtraTrussTypeData.GableType.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsGable.Value)
            {
                return ComparerResult.NotEqual;
            }

            // For example, a gable truss whose GableType is Raking returns NotEqual here.
            if (model.ExtraTrussTypeData.GableType.Value != GableType.Louvered)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
