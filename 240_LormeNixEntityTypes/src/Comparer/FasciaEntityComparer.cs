/*
 * Checks whether truss data has its truss class flagged as fascia and reports Equal, NotEqual or
 * Unknown. Only truss data is judged, so wall data or null gets Unknown.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a fascia.
    /// </summary>
    internal class FasciaEntityComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsFascia;
        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        /// <summary>
        /// The result rests only on the nullable IsFascia flag: null gives Unknown, false gives
        /// NotEqual and true gives Equal, so a missing flag is kept apart from a negative answer.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsFascia.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsFascia.Value)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
