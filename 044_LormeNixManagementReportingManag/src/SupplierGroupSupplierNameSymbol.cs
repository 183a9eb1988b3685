using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Supplier Group supplier.
    /// </summary>
    public sealed class SupplierGroupSupplierNameSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the SupplierGroupSupplierName class.
        /// </summary>
        public SupplierGroupSupplierNameSymbol() :
            base("SupplierGroupSupplier", ResourceHelper.GetResourceString("DataContextSymbol_SupplierGroupSupplierName"),
            false, new List<DataContextType> { DataContextType.SupplierGroup, DataContextType.Structure, DataContextType.ProcessLot })
        {
        }

        /// <summary>
        /// Evaluates the value of the data context symbol.
        /// </summary>
        /// <param name="value">Filled with the string value of the symbol.</param>
        /// <returns>True if the symbol value is determinable, false otherwise.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The supplier group calculation receives the corrected selection, not the caller's.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // Stays empty when no supplier group is calculated, so the method returns false.
            value = string.Empty;

            EntityToken entityToken = null;
            // Uses the dedicated supplier group calculation rather than the hierarchy token lookup
            // used by the reference field.
            entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.CalculateSupplierGroup, new object[] { currentDataSelection });

            if (entityToken != null)
            {
                // The supplier name is read from the token's CustomerName property.
                value = entityToken.CustomerName;
            }

            // A blank or missing name makes the field not determinable.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
