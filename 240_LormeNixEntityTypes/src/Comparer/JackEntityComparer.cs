/*
 * Reports whether truss data has its truss class flagged as a jack truss, with Unknown whenever
 * the data is not truss data or the flag cannot be reached.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a jack truss entity.
    /// </summary>
    internal class JackEntityComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsJackTruss;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Unknown covers a missing BasicTrussTypeData, a missing TrussClass and an unset
            // IsJackTruss alike, so the result does not tell these cases apart; only a set flag
            // gives NotEqual or Equal.
            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsJackTruss.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsJackTruss.Value)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
