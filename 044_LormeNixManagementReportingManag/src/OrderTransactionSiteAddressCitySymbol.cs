/*
 * Resolves the OrderTransactionSiteAddressCity report symbol, the city of the site address on the
 * order transaction reached from the current selection. It is offered for seven context types,
 * from delivery group to order. Evaluate normalizes the selection and requests the
 * OrderTransactionItemBase token via DataProviderBC's GetDataItemBaseData custom function through
 * the default transaction manager. It returns the token's SiteAddressCity.
 * OrderTransactionSiteAddressLine1Symbol makes the same request and reads SiteAddressStreet
 * instead.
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
    /// Holds the custom function OrderTransactionSiteAddressCity.
    /// </summary>
    public sealed class OrderTransactionSiteAddressCitySymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionSiteAddressCitySymbol"/> class.
        /// </summary>
        public OrderTransactionSiteAddressCitySymbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                "OrderTransactionSiteAddressCity",
                ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionSiteAddressCity"),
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
        /// Function to return Order Transaction's Site Address City.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Site Address City.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The selection is normalized before being handed to the custom function as its first
            // argument.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The empty default ensures the out parameter is assigned when the call yields null.
            value = string.Empty;

            EntityToken result = null;
            // The item base type decides which business object's address is read; here it is the
            // order transaction.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataItemBaseData, new object[] { currentDataSelection, CommonBusinessObjectType.OrderTransactionItemBase });

            // Without a token there is no address, so value stays empty and false follows.
            if (result != null)
            {
                // Only the city field of the token's site address is taken.
                value = result.SiteAddressCity;
            }

            // A city made only of whitespace is treated as absent.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
