/*
 * Supplies the report engine with the city of a project's site address as a named symbol. The
 * constructor registers the symbol in the project group with captions from ResourceHelper and a
 * list of context types. Evaluate corrects the selection through DataProviderManagerBC, then
 * fetches an EntityToken of the Project business type from DataProviderBC through the transaction
 * manager. It returns that token's SiteAddressCity. No state survives between calls, so each
 * evaluation repeats the lookup.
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
    /// Represents ProjectSiteAddressCity data context symbol.
    /// </summary>
    public sealed class ProjectSiteAddressCitySymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key
        /// "ProjectSiteAddressCity", its localized caption, a false flag and eight DataContextType
        /// values.
        /// </summary>
        public ProjectSiteAddressCitySymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectSiteAddressCity",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectSiteAddressCity"),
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
            // Reassignment affects only the local parameter; the caller's collection reference is
            // unchanged, and the corrected selection drives the lookup.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // Set before the lookup to meet the out-parameter rule; it stays empty if the token is
            // null.
            value = string.Empty;
            // The arguments match the other project symbols' calls, so the city is picked from the
            // token afterwards rather than requested here.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // If SiteAddressCity is null, value becomes null instead of empty.
                value = entityToken.SiteAddressCity;
            }

            // A city with at least one visible character returns true; null, "" or spaces only
            // return false.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
