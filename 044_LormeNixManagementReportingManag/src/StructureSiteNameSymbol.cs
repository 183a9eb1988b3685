using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Report field for the site name of the structure in the current selection; offered in seat,
    /// cutting, installation, QA inspection, dispatched item and structure contexts.
    /// </summary>
    public sealed class StructureSiteNameSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the StructureSiteName class.
        /// </summary>
        public StructureSiteNameSymbol() :
            base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"), "StructureSiteName", ResourceHelper.GetResourceString("DataContextSymbol_StructureSiteName"), false,
            new List<DataContextType> { DataContextType.Seat, DataContextType.Cutting, DataContextType.Installation, DataContextType.QAInspection, DataContextType.DispatchedItem, DataContextType.Structure })
        {
        }

        /// <summary>
        /// Evaluates the value of the data context symbol.
        /// </summary>
        /// <param name="value">Filled with the string value of the symbol.</param>
        /// <returns>True if the symbol value is determinable, false otherwise.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Correct the selection first so the hierarchy lookup below works on the adjusted
            // parts.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            // Resolves the selection at the Entity level; a null token leaves the value empty.
            EntityToken reportToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextHierarchyEntityToken, new object[] { currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Entity });

            if (reportToken != null)
            {
                value = reportToken.SiteName;
            }

            // True only when a site name with visible characters was found; null or blank names
            // give false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
