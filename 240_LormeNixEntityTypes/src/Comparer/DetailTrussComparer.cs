/*
 * Tells whether an entity's truss class is marked as a detail truss, with the same three outcomes
 * as the other flag comparers: Unknown, NotEqual or Equal.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class DetailTrussComparer: IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsDetailTruss;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        /// <summary>
        /// For example, truss data whose TrussClass has IsDetailTruss set to null returns Unknown,
        /// set to false returns NotEqual and set to true returns Equal; wall data or null returns
        /// Unknown.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsDetailTruss.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsDetailTruss.Value)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
