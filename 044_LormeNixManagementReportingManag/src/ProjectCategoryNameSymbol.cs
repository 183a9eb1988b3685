/*
 * Supplies the report engine with the category name of a project as a named symbol. The
 * constructor registers the symbol in the project group with captions from ResourceHelper and a
 * list of context types. Evaluate passes the selection through DataProviderManagerBC for
 * correction, then requests an EntityToken of the Project business type from DataProviderBC
 * through the transaction manager. It returns the token's CategoryName. No state is kept, so the
 * lookup runs on every call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Represents ProjectCategoryName data context symbol.
    /// </summary>
    public sealed class ProjectCategoryNameSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key
        /// "ProjectCategoryName", its localized caption, a false flag and eight DataContextType
        /// values, including ItemImagePart.
        /// </summary>
        public ProjectCategoryNameSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectCategoryName",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectCategoryName"),
                   false,
                   new List<DataContextType>
                   {
                       DataContextType.TransactionPart,
                       DataContextType.FaceResourcePart,
                       DataContextType.FaceUsagePart,
                       DataContextType.OutputView,
                       DataContextType.ItemDefinitionPart,
                       DataContextType.ItemCellPartEmptyTrussAreaEquipmentPart,
                       DataContextType.ItemImagePart,
                       DataContextType.ItemResourcePart
                   })
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Evaluates data context symbol.
        /// </summary>
        /// <param name="currentDataSelection">Current data selection</param>
        /// <param name="value">Returns symbol value</param>
        /// <returns>True if symbol was succesfully evaluated, otherwise false.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Only the local parameter changes; the lookup uses the corrected selection, and the
            // caller's collection reference stays as passed.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // Satisfies the out-parameter rule before the lookup, so an absent token returns an
            // empty value and false.
            value = string.Empty;
            // The Project business type is the only argument that differs from the
            // order-transaction symbols; the same call serves the other project symbols.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // A null CategoryName leaves value null.
                value = entityToken.CategoryName;
            }

            // Whitespace-only, empty or null category names give false; a name with any visible
            // character gives true.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
