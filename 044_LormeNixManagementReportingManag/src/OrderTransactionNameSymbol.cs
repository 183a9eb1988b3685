/*
 * Resolves the OrderTransactionName report symbol, the name of the order transaction reached from
 * the current selection. It is in the order-transaction group for seven context types, from
 * delivery group to order. Evaluate normalizes the selection and requests the
 * OrderTransactionItemBase token through DataProviderBC's GetDataItemBaseData custom function on
 * the default transaction manager. It returns the token's Name. ItemReferenceSymbol reads the same
 * Name property, but from a ProductionItemBase token.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Reporting.DataAccess;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Holds the custom function Order Transaction Name.
    /// </summary>
    public sealed class OrderTransactionNameSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionNameSymbol"/> class.
        /// </summary>
        public OrderTransactionNameSymbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                "OrderTransactionName",
                ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionName"),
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
        /// Function to return Order Transaction Name.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Order Transaction Name.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The selection is corrected so that the token is looked up from its normalized form.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The empty default keeps the out parameter set if no token is returned.
            value = string.Empty;

            EntityToken result = null;
            // OrderTransactionItemBase selects the order transaction token, the same request the
            // category and site-address symbols make.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataItemBaseData, new object[] { currentDataSelection, CommonBusinessObjectType.OrderTransactionItemBase });

            if (result != null)
            {
                // Name, not Reference, is taken here; a null token keeps the empty default.
                value = result.Name;
            }

            // A blank or whitespace-only name reports false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
