/*
 * Supplies the report engine with the second street line of an order transaction's site as a named
 * symbol. The constructor registers the symbol in the order-transaction group, using captions
 * looked up through ResourceHelper and a list of context types. Evaluate first corrects the
 * incoming selection through DataProviderManagerBC. It then asks DataProviderBC, through the
 * transaction manager, for an EntityToken of the OrderTransaction business type and returns that
 * token's SiteAddressStreet2. Nothing is stored between calls, so every evaluation repeats the
 * lookup.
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
    /// Represents SiteAddressStreet2 data context symbol
    /// </summary>
    public sealed class OrderTransactionSiteAddressLine2Symbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized group caption, the fixed key
        /// "OrderTransactionSiteAddressLine2", its localized caption, a false flag and seven
        /// DataContextType values.
        /// </summary>
        public OrderTransactionSiteAddressLine2Symbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                   "OrderTransactionSiteAddressLine2",
                   ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionSiteAddressLine2"),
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
            // Reassigning the parameter changes only this method's copy; the caller's variable
            // keeps the original collection, while the lookup below receives the corrected one.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // An out parameter must be assigned on every path, and this empty string is what the
            // caller gets when no token comes back.
            value = string.Empty;
            // The arguments never name this symbol, so the other order-transaction symbols make
            // the identical call and differ only in the property they read.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.OrderTransaction);
            if (entityToken != null)
            {
                // A null SiteAddressStreet2 leaves value null rather than empty.
                value = entityToken.SiteAddressStreet2;
            }

            // Success needs at least one visible character: null, "" and "   " all give false,
            // though value still carries whatever was read.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
