/*
 * Reports whether truss data has its truss class flagged as a parapet attachment. It returns Equal
 * for a true IsParapetAttachment flag, NotEqual for false and Unknown otherwise.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    // TRCL_PARAPET_ATTACHMENT 118
    /// <summary>
    /// Check whether the other given entity is Parapet Attachement.
    /// </summary>
    internal class ParapetAttachmentComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsParapetAttachment;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        /// <summary>
        /// Null input and data that is not truss data, such as wall data, are both answered with
        /// Unknown before any property is read.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // A missing BasicTrussTypeData or TrussClass is treated like an unset flag.
            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsParapetAttachment.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsParapetAttachment.Value)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
