/*
 * Supplies the report engine with the state of an order transaction's site address as a named
 * symbol. The constructor registers the symbol in the order-transaction group with resource-based
 * captions and a list of context types. Evaluate hands the selection to DataProviderManagerBC for
 * correction, then fetches an EntityToken of the OrderTransaction business type from
 * DataProviderBC through the transaction manager. It reports the token's SiteAddressState. No
 * state is kept between calls, so each evaluation performs the lookup again.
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
    /// Represents SiteAddressState data context symbol
    /// </summary>
    public sealed class OrderTransactionSiteAddressStateSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized group caption, the fixed key
        /// "OrderTransactionSiteAddressState", its localized caption, a false flag and seven
        /// DataContextType values.
        /// </summary>
        public OrderTransactionSiteAddressStateSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                   "OrderTransactionSiteAddressState",
                   ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionSiteAddressState"),
                   false,
                   new List<DataContextType>
                   {
                       DataContextType.TransactionPart,
                       DataContextType.FaceResourcePart,
                       DataContextType.FaceUsagePart,
                       DataContextType.OutputView,
                       DataContextType.ItemDefinitionPart,
                       DataContextType.ItemCellPartEmptyTrussAreaEquipmentPart,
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
            // Only the local parameter is replaced; the caller's collection reference is
            // untouched, and the corrected selection is the one sent to the data provider.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // Assigned before the lookup because C# requires the out value on every path; it stays
            // empty when the token is null.
            value = string.Empty;
            // The call carries no symbol-specific argument, only the selection and the
            // OrderTransaction type, so the state is picked from the returned token below.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.OrderTransaction);
            if (entityToken != null)
            {
                // If SiteAddressState is null, value becomes null instead of staying empty.
                value = entityToken.SiteAddressState;
            }

            // Returns false for null, empty or whitespace-only text such as "  ", so a blank state
            // counts as not evaluated.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
