using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Report field for the subdivision of the structure's site; available in the same six contexts
    /// as the other structure site fields.
    /// </summary>
    public sealed class StructureSiteSubdivisionSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the StructureSiteSubdivision class.
        /// </summary>
        public StructureSiteSubdivisionSymbol() :
            base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"), "StructureSiteSubdivision", ResourceHelper.GetResourceString("DataContextSymbol_StructureSiteSubdivision"), false,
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
            // The lookup uses the corrected selection, so the caller's original collection is not
            // what gets resolved.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            // Entity-level lookup of the selection hierarchy; null means no matching record.
            EntityToken reportToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextHierarchyEntityToken, new object[] { currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Entity });

            if (reportToken != null)
            {
                value = reportToken.Subdivision;
            }

            // A null, empty or blank subdivision reports false, so the field counts as not
            // determinable.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
