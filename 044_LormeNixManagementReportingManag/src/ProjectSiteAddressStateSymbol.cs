/*
 * Supplies the report engine with the state of a project's site address as a named symbol. The
 * constructor registers the symbol in the project group with resource-based captions and a list of
 * context types. Evaluate corrects the selection through DataProviderManagerBC, then obtains an
 * EntityToken of the Project business type from DataProviderBC through the transaction manager. It
 * returns the token's SiteAddressState. Because the class holds no state, every call runs the
 * lookup again.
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
    /// Represents ProjectSiteAddressState data context symbol.
    /// </summary>
    public sealed class ProjectSiteAddressStateSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key
        /// "ProjectSiteAddressState", its localized caption, a false flag and eight DataContextType
        /// values.
        /// </summary>
        public ProjectSiteAddressStateSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectSiteAddressState",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectSiteAddressState"),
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
            // Only the local parameter is replaced; the caller still holds its original
            // collection, and the corrected selection is used for the lookup.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // Assigned up front to satisfy the out-parameter rule; a null token leaves this empty
            // value and a false result.
            value = string.Empty;
            // The same Project request the other project symbols make; only the property read from
            // the token differs.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // If SiteAddressState is null, value becomes null.
                value = entityToken.SiteAddressState;
            }

            // Whitespace-only, empty or null states report false; for example "  " is treated as
            // not evaluated.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
