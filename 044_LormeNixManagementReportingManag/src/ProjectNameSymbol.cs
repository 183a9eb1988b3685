/*
 * Supplies the report engine with a project's name as a named symbol. The constructor registers it
 * in the project group with resource-based captions and a list of context types. Evaluate corrects
 * the selection through DataProviderManagerBC, then asks DataProviderBC, through the transaction
 * manager, for an EntityToken of the Project business type. It returns the token's Name. Since the
 * class stores nothing, every evaluation performs the lookup anew.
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
    /// Represents ProjectName data context symbol.
    /// </summary>
    public sealed class ProjectNameSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized project group caption, the fixed key "ProjectName",
        /// its localized caption, a false flag and eight DataContextType values.
        /// </summary>
        public ProjectNameSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
                   "ProjectName",
                   ResourceHelper.GetResourceString("DataContextSymbol_ProjectName"),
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
            // The corrected selection replaces only this method's parameter; the caller keeps its
            // own reference, and the provider receives the corrected one.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // The out value must be assigned on every path; empty is returned when no token
            // arrives.
            value = string.Empty;
            // The request is shared with the other project symbols; which field becomes the value
            // is decided after the token returns.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // Reads the token's Name; a null Name makes value null.
                value = entityToken.Name;
            }

            // A blank name, such as "" or "   ", or a null one, yields false.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
