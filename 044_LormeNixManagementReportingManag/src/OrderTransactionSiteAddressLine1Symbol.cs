/*
 * Resolves the OrderTransactionSiteAddressLine1 report symbol for seven context types, from
 * delivery group to order, within the order-transaction group. Despite the Line1 in its name, the
 * value comes from the token's SiteAddressStreet property. Evaluate normalizes the selection and
 * requests the OrderTransactionItemBase token through DataProviderBC's GetDataItemBaseData custom
 * function on the default transaction manager. It then reads that property. The request is
 * identical to the one the city symbol makes.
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
    /// Holds the custom function Order Transaction Site Address Line1.
    /// </summary>
    public sealed class OrderTransactionSiteAddressLine1Symbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionSiteAddressLine1Symbol"/> class.
        /// </summary>
        public OrderTransactionSiteAddressLine1Symbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_OrderTransaction"),
                "OrderTransactionSiteAddressLine1",
                ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionSiteAddressLine1"),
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
        /// Function to return Order Transaction's Site Address Street.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Site Address Street.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The selection is normalized first so that the lookup works on the corrected
            // selection.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The empty default keeps value assigned when no token is returned.
            value = string.Empty;

            EntityToken result = null;
            // OrderTransactionItemBase ties the token to the order transaction whose site address
            // is wanted.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataItemBaseData, new object[] { currentDataSelection, CommonBusinessObjectType.OrderTransactionItemBase });

            // A null token skips the read and leaves value empty.
            if (result != null)
            {
                // SiteAddressStreet supplies the Line1 value; the token's other address fields are
                // not used here.
                value = result.SiteAddressStreet;
            }

            // Returns false when the street is missing or whitespace only.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
