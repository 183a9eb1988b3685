/*
 * Reports whether truss data is marked as a structural component, reading IsStructuralComponent
 * directly from BasicTrussTypeData rather than from its TrussClass.
 */
using LormeNix.EntityTypes.Model;
using LormeNix.EntityTypes.Resources;
using LormeNix.EntityTypes.UI.Interfaces.Comparer;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class StructuralComponentComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType => EntityTypeProperty.IsStructuralComponent;

        /// <summary>
        /// Middle is reported here, unlike the High of the truss class flag checks.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.Middle;

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if ((data == null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData model = data as ITrussTypeData;

            // Because TrussClass is not involved, data without a truss class can still be judged;
            // only a missing BasicTrussTypeData or an unset flag gives Unknown.
            if (model.BasicTrussTypeData == null || !model.BasicTrussTypeData.IsStructuralComponent.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!model.BasicTrussTypeData.IsStructuralComponent.Value)
            {
                return ComparerResult.NotEqual;
            }
          
            return ComparerResult.Equal;
        }
    }
}
