/*
 * Supplies a structure's site address state as a report data-context symbol, offered in the
 * Structure group for six data context types. Evaluate corrects the selection, fetches the
 * hierarchy entity token at Entity level through the transaction manager, and reads its
 * SiteAddressState.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public sealed class StructureSiteAddressStateSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the StructureSiteAddressState class.
        /// </summary>
        public StructureSiteAddressStateSymbol() :
            base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"), "StructureSiteAddressState", ResourceHelper.GetResourceString("DataContextSymbol_StructureSiteAddressState"), false,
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
            // The corrected selection, not the caller's, is what the token lookup receives.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // An out parameter must be set on every path, and empty marks the value as not
            // determinable.
            value = string.Empty;

            EntityToken reportToken = null;
            // Passing Entity selects the entity-level token; the supplier group reference symbol
            // passes Group instead.
            reportToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextHierarchyEntityToken, new object[] { currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Entity });

            if (reportToken != null)
            {
                value = reportToken.SiteAddressState;
            }

            // A missing token or a whitespace-only state such as "  " returns false, though value
            // still holds "  ".
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
