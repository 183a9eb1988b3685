/*
 * Supplies the report engine with the site name of a project as a named symbol. The constructor
 * registers it in the project group with captions from ResourceHelper and a list of context types.
 * Evaluate runs the selection through DataProviderManagerBC's correction, then requests an
 * EntityToken of the Project business type from DataProviderBC through the transaction manager. It
 * returns the token's SiteName. No state is held, so each call repeats the lookup.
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
    /// Represents ProjectSiteName data context symbol.
    /// </summary>
    public sealed class ProjectSiteNameSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key
        /// "ProjectSiteName", its localized caption, a false flag and eight DataContextType values.
        /// </summary>
        public ProjectSiteNameSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectSiteName",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectSiteName"),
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
            // The reassignment stays local to this method: the lookup gets the corrected
            // selection, and the caller's variable still references its own collection.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // The out value must exist on every path; it remains empty when no token is returned.
            value = string.Empty;
            // These arguments match the other project symbols' calls, so the site name is selected
            // from the token afterwards.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // A null SiteName on the token makes value null.
                value = entityToken.SiteName;
            }

            // Gives true only for a site name with a visible character; null, "" and "   " give
            // false.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
