/*
 * Decides whether truss data is a raking gable from the GableType of its extra truss data alone.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a raking gable truss.
    /// </summary>
    internal class RakingGableEntityComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsRakingGable;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.Middle;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Unlike the louvered gable check, BasicTrussTypeData and the IsGable flag are not
            // consulted, so data whose truss class is not a gable but whose GableType is Raking
            // still returns Equal.
            if (model.ExtraTrussTypeData == null || !model.ExtraTrussTypeData.GableType.HasValue)
            {
                return ComparerResult.Unknown;
            }

            // Any other gable type, including None and Louvered, gives NotEqual.
            if (model.ExtraTrussTypeData.GableType.Value != GableType.Raking)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
