/*
 * Tells whether truss data has a truss class flagged by IsLayinGable, reading that flag rather
 * than the gable type that the louvered and raking gable comparers use.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a lay in gable truss.
    /// </summary>
    internal class LayinGableEntityComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsLayInGableTruss;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Only IsLayinGable is consulted here; IsGable and GableType are not needed, so this
            // check works on data that lacks extra truss data.
            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsLayinGable.HasValue)
            {
                return ComparerResult.Unknown;
            }

            // A false flag is a definite NotEqual, distinct from the Unknown returned above.
            if (!model.BasicTrussTypeData.TrussClass.IsLayinGable.Value)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
