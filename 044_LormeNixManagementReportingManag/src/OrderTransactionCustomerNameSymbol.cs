/*
 * Resolves the customer name of the order transaction behind the current selection. The symbol is
 * registered under the name OrderTransactionCustomer in the order-transaction group, for seven
 * context types. Unlike its sibling order-transaction symbols, Evaluate requests no item base. It
 * calls DataProviderBC's dedicated order-transaction customer-information custom function with
 * only the normalized selection and reads CustomerName from the returned token.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Reporting.DataAccess;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Holds the custom function OrderTransactionCustomerName.
    /// </summary>
    public sealed class OrderTransactionCustomerNameSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionCustomerNameSymbol"/> class.
        /// </summary>
        public OrderTransactionCustomerNameSymbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                "OrderTransactionCustomer",
                ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionCustomerName"),
                false,
                new List<DataContextType>
                {
                    DataContextType.DeliveryGroup,
                    DataContextType.CutSheetElement,
                    DataContextType.CheckSheetElement,
                    DataContextType.CustomerAccount,
                    DataContextType.EngineeringJob,
                    DataContextType.Dispatch,
                    DataContextType.Order
                })
        {
        }

        #endregion

        /// <summary>
        /// Function to return Customer Name.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Customer Name.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The selection is normalized first, and the custom function receives only this
            // corrected selection.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The empty default keeps value assigned if the call returns null.
            value = string.Empty;

            EntityToken result = null;
            // Only one argument is passed and no business object type, unlike the
            // GetDataItemBaseData calls in the other order-transaction symbols.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetOrderTransactionCustomerInfomrationData, new object[] { currentDataSelection });

            if (result != null)
            {
                // CustomerName is read from the token; a null token leaves value empty.
                value = result.CustomerName;
            }

            // Returns true only for a non-blank customer name.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
