/*
 * Supplies the report engine with the lot number of an order transaction's site as a named symbol.
 * The constructor registers it in the order-transaction group with resource-based captions and a
 * list of context types. Evaluate corrects the selection through DataProviderManagerBC, then
 * requests an EntityToken of the OrderTransaction business type from DataProviderBC through the
 * transaction manager. It returns that token's LotNumber. Each call performs the lookup again,
 * because the class keeps no state.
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
    /// Represents SiteLotNumber data context symbol
    /// </summary>
    public sealed class OrderTransactionSiteLotNumberSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized group caption, the fixed key
        /// "OrderTransactionSiteLotNumber", its localized caption, a false flag and seven
        /// DataContextType values.
        /// </summary>
        public OrderTransactionSiteLotNumberSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                   "OrderTransactionSiteLotNumber",
                   ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionSiteLotNumber"),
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
            // The corrected collection overwrites only the local parameter; the caller still holds
            // what it passed, and the lookup works on the corrected selection.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // Gives the out parameter its required value up front, so a missing token yields an
            // empty string and a false result.
            value = string.Empty;
            // The same request the other order-transaction symbols make; the specific field is
            // chosen only after the token returns.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection,LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.OrderTransaction);
            if (entityToken != null)
            {
                // Reads the token's LotNumber; a null there makes value null.
                value = entityToken.LotNumber;
            }

            // A lot number made of spaces only, or null or "", gives false; any visible character
            // gives true.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
