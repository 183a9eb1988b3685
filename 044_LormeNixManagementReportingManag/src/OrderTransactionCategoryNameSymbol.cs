/*
 * Resolves the OrderTransactionCategoryName report symbol, grouped under the order-transaction
 * resource group and offered in seven context types from delivery group to order. Evaluate
 * normalizes the selection and asks DataProviderBC's GetDataItemBaseData custom function, through
 * the default transaction manager, for the OrderTransactionItemBase token. The token's
 * CategoryName becomes the value. The name and site-address symbols make the identical call and
 * differ only in the property they read.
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
    /// Holds the custom function OrderTransactionCategoryName.
    /// </summary>
    public sealed class OrderTransactionCategoryNameSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionCategoryNameSymbol"/> class.
        /// </summary>
        public OrderTransactionCategoryNameSymbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                "OrderTransactionCategoryName",
                ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionCategoryName"),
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
        /// Function to return the CategoryName of the Order Transaction.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for CategoryName.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The selection is normalized before it is passed as the first argument of the custom
            // function.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The empty default keeps the out parameter set even when no token comes back.
            value = string.Empty;

            EntityToken result = null;
            // The second argument picks which item base the token describes; changing it would
            // read the category of a different kind of business object.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataItemBaseData, new object[] { currentDataSelection, CommonBusinessObjectType.OrderTransactionItemBase });

            // A null token means no order transaction was found for the selection, and value stays
            // empty.
            if (result != null)
            {
                value = result.CategoryName;
            }

            // Returns false for a missing or whitespace-only category name.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
