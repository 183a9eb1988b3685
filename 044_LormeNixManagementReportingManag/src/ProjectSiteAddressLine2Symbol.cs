/*
 * Supplies the report engine with the second street line of a project's site address as a named
 * symbol. The constructor registers it in the project group with captions from ResourceHelper and
 * a list of context types. Evaluate corrects the selection through DataProviderManagerBC, then
 * asks DataProviderBC, through the transaction manager, for an EntityToken of the Project business
 * type. It returns the token's SiteAddressStreet2. Nothing is stored between calls, so every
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
    /// Represents ProjectSiteAddressStreet2 data context symbol.
    /// </summary>
    public sealed class ProjectSiteAddressLine2Symbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key
        /// "ProjectSiteAddressLine2", its localized caption, a false flag and eight DataContextType
        /// values.
        /// </summary>
        public ProjectSiteAddressLine2Symbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectSiteAddressLine2",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectSiteAddressLine2"),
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
            // Rebinding the parameter changes only this method's view; the corrected selection is
            // what the lookup receives, and the caller's reference is unchanged.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // C# requires the out value on every path; this empty string is returned when the
            // lookup gives no token.
            value = string.Empty;
            // The arguments carry no field choice, so the same call serves the other project
            // symbols, and the second street line is read below.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // A null SiteAddressStreet2 makes value null rather than empty.
                value = entityToken.SiteAddressStreet2;
            }

            // A second line that is null, "" or only spaces reports false, which is common when
            // the address has no second line.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
