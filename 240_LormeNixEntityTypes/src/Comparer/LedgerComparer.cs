/*
 * Reports whether truss data has its truss class flagged as a ledger. It returns Unknown for
 * missing or non-truss data, NotEqual for a false IsLedger and Equal for true.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class LedgerComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsLedger;

        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.High;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // The conditions are evaluated left to right with short-circuiting, so TrussClass is
            // read only once BasicTrussTypeData is known to be non-null, and IsLedger only once
            // TrussClass is.
            if (model.BasicTrussTypeData == null || model.BasicTrussTypeData.TrussClass == null || !model.BasicTrussTypeData.TrussClass.IsLedger.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.TrussClass.IsLedger.Value)
            {
                return ComparerResult.NotEqual;
            }
          
            return ComparerResult.Equal;
        }
    }
}
