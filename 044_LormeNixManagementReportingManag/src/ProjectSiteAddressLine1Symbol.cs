/*
 * Supplies the report engine with the first street line of a project's site address as a named
 * symbol. The constructor registers it in the project group with resource-based captions and a
 * list of context types. Evaluate corrects the selection through DataProviderManagerBC, then
 * requests an EntityToken of the Project business type from DataProviderBC through the transaction
 * manager. It returns the token's SiteAddressStreet. The class keeps no state, so each call
 * performs the lookup again.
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
    /// Represents ProjectSiteAddressStreet data context symbol.
    /// </summary>
    public sealed class ProjectSiteAddressLine1Symbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key
        /// "ProjectSiteAddressLine1", its localized caption, a false flag and eight DataContextType
        /// values.
        /// </summary>
        public ProjectSiteAddressLine1Symbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectSiteAddressLine1",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectSiteAddressLine1"),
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
            // Only the method's own parameter is overwritten; the corrected selection goes to the
            // provider, while the caller's reference stays as passed.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // The out parameter is given its required value first, so a null token leaves it empty
            // and the method returns false.
            value = string.Empty;
            // This is the same request the other project symbols make; the street field is chosen
            // only after the token returns.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // The key says Line1 but the property read is SiteAddressStreet; if that property
                // is null, value is null.
                value = entityToken.SiteAddressStreet;
            }

            // Null, empty or whitespace-only street text gives false; anything with a visible
            // character gives true.
            return !string.IsNullOrWhiteSpace(value);
        }
	    #endregion
    }
}
