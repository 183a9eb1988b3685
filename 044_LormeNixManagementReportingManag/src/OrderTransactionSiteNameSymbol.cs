/*
 * Supplies the report engine with the site name of an order transaction as a named symbol. The
 * constructor registers the symbol in the order-transaction group with captions from
 * ResourceHelper and a list of context types. Evaluate runs the selection through
 * DataProviderManagerBC's correction, then asks DataProviderBC, by way of the transaction manager,
 * for an EntityToken of the OrderTransaction business type. It returns the token's SiteName.
 * Because no state is held, every call performs a fresh lookup.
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
    /// Represents SiteName data context symbol
    /// </summary>
    public sealed class OrderTransactionSiteNameSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized group caption, the fixed key
        /// "OrderTransactionSiteName", its localized caption, a false flag and seven
        /// DataContextType values.
        /// </summary>
        public OrderTransactionSiteNameSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                   "OrderTransactionSiteName",
                   ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionSiteName"),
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
            // Only this method's parameter is reassigned; the corrected selection feeds the
            // lookup, and the caller's reference is unchanged.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // The out value has to be set on every path, and empty is the result when the lookup
            // yields no token.
            value = string.Empty;
            // A null token is handled by the check below; the arguments are identical to the other
            // order-transaction symbols' calls.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.OrderTransaction);
            if (entityToken != null)
            {
                // A null SiteName makes value null, not empty.
                value = entityToken.SiteName;
            }

            // True only when the name has a visible character; for example "  " or null produce
            // false.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
