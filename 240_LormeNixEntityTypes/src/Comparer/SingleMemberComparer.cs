/*
 * Reports whether truss data has its truss class flagged as a single member. It returns Unknown
 * when the flag cannot be read, NotEqual when it is false and Equal when it is true.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    //TRCL_SINGLE_MEMBER	56
    /// <summary>
    /// Check wheter the other given entity is a single member.
    /// </summary>
    internal class SingleMemberComparer: IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsSingleMember;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        /// <summary>
        /// For example, truss data whose BasicTrussTypeData is null returns Unknown, while data
        /// with IsSingleMember set to false returns NotEqual; wall data also returns Unknown.
        /// </summary>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsSingleMember.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsSingleMember.Value)
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }
    }
}
