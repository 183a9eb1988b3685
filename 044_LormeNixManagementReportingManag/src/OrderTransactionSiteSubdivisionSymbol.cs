/*
 * Supplies the report engine with the subdivision of an order transaction's site as a named
 * symbol. The constructor registers it in the order-transaction group with resource-based captions
 * and a list of context types. Evaluate corrects the selection through DataProviderManagerBC, then
 * obtains an EntityToken of the OrderTransaction business type from DataProviderBC through the
 * transaction manager. It returns the token's Subdivision. The class holds no state, so each
 * evaluation repeats the lookup.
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
    /// Represents SiteSubdivision data context synbol
    /// </summary>
    public sealed class OrderTransactionSiteSubdivisionSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized group caption, the fixed key
        /// "OrderTransactionSiteSubdivision", its localized caption, a false flag and seven
        /// DataContextType values.
        /// </summary>
        public OrderTransactionSiteSubdivisionSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                   "OrderTransactionSiteSubdivision",
                   ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionSiteSubdivision"),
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
            // Replaces the local parameter with the corrected selection; the caller's variable
            // still refers to the collection it supplied.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // Required assignment of the out parameter; this empty string remains the answer if
            // the token turns out null.
            value = string.Empty;
            // Nothing here names the subdivision field; the shared order-transaction request
            // returns a token, and the property is chosen below.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.OrderTransaction);
            if (entityToken != null)
            {
                // Reads the token's Subdivision property; if it is null, value is null rather than
                // empty.
                value = entityToken.Subdivision;
            }

            // Null, empty or whitespace-only subdivisions report false; text like "North" reports
            // true.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
