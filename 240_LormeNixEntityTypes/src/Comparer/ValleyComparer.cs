/*
 * Reports whether truss data has its truss class flagged as a valley, mapping an unset flag or
 * missing data to Unknown, false to NotEqual and true to Equal.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Check wheter the other given entity is a valley.
    /// </summary>
    internal class ValleyComparer: IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsValley;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        /// <summary>
        /// Only ITrussTypeData is judged; wall data and null return Unknown before any member is
        /// read.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Any break in the chain to IsValley is treated the same as an unset flag.
            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsValley.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsValley.Value)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
