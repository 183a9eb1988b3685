/*
 * Resolves the order transaction reference for the symbol "OrderTransactionReference". The
 * order-transaction group string is passed as the base's first argument. Evaluate corrects the
 * current selection and runs DataProviderBC's GetStructureDetails_ByPath function through the
 * default transaction manager for an OrderTransaction-typed token, then returns that token's
 * Reference. The order-transaction attachment-path symbol follows the same flow, and only the
 * token field read differs.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// OrderTransaction Reference symbol
    /// </summary>
    public sealed class OrderTransactionReferenceSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionReferenceSymbol"/> class.
        /// </summary>
        public OrderTransactionReferenceSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
            "OrderTransactionReference",
            ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionReference"),
            false,
            new List<DataContextType>(){DataContextType.HomeFacility,
                DataContextType.Facility,
                DataContextType.JobTypeProperty,
                DataContextType.PropertyFolder, 
                DataContextType.Property,
                DataContextType.Job,
                DataContextType.Structure })
        {
        }

        /// <summary>
        /// Evaluates with the specified current data selection.
        /// </summary>
        /// <param name="currentDataSelection">The current data selection.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override bool Evaluate(System.Collections.ObjectModel.ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Correction happens before the lookup, and the corrected collection is what gets
            // passed on, not the original argument.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            EntityToken entityToken = null;
            // Passing OrderTransaction as the object type is what sets this lookup apart from the
            // Job-typed lookups in the structure symbols, which call the same function.
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.OrderTransaction);
            // When no token comes back, value stays empty and the result is false.
            if (entityToken != null)
            {
                value = entityToken.Reference;
            }
            // A blank or whitespace-only reference counts as not found; for example, "  " returns
            // false.
            return !string.IsNullOrWhiteSpace(value);
        }
            
    }
}
