using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Report field for the site lot number of the structure in the current selection; available in
    /// the same six contexts as the other structure site fields.
    /// </summary>
    public sealed class StructureSiteLotNumberSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the StructureSiteLotNumber class.
        /// </summary>
        public StructureSiteLotNumberSymbol() :
            base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"), "StructureSiteLotNumber", ResourceHelper.GetResourceString("DataContextSymbol_StructureSiteLotNumber"), false,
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
            // The corrected selection, not the caller's, is what the data layer resolves against.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            // Entity-level lookup; null means nothing in the selection resolves to a record.
            EntityToken reportToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextHierarchyEntityToken, new object[] { currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Entity });

            if (reportToken != null)
            {
                value = reportToken.LotNumber;
            }

            // Whitespace-only or null lot numbers are treated as absent, giving false with the
            // value left as found.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
