/*
 * Supplies the report engine with the subdivision of a project's site as a named symbol. The
 * constructor registers the symbol in the project group with resource-based captions and a list of
 * context types. Evaluate corrects the selection through DataProviderManagerBC, then fetches an
 * EntityToken of the Project business type from DataProviderBC through the transaction manager. It
 * returns the token's Subdivision. The class keeps nothing between calls, so every evaluation
 * performs the lookup afresh.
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
    /// Represents ProjectSiteSubdivision data context symbol.
    /// </summary>
    public sealed class ProjectSiteSubdivisionSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key
        /// "ProjectSiteSubdivision", its localized caption, a false flag and eight DataContextType
        /// values.
        /// </summary>
        public ProjectSiteSubdivisionSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectSiteSubdivision",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectSiteSubdivision"),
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
            // Overwrites only the local parameter; the caller's reference is untouched, and the
            // corrected selection is what the data provider receives.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // This required assignment of the out parameter is the value returned, with false,
            // when the token is null.
            value = string.Empty;
            // Shared Project request with no symbol-specific argument; the subdivision is taken
            // from the returned token below.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // A null Subdivision makes value null rather than empty.
                value = entityToken.Subdivision;
            }

            // Null, empty or space-only subdivisions report false; any visible text reports true.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
