namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Reporting.DataAccess;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Holds the custom function CustomerAccountSystemId.
    /// </summary>
    public sealed class CustomerAccountSystemIdSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerAccountSystemIdSymbol"/> class.
        /// </summary>
        public CustomerAccountSystemIdSymbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_Customer"),
                "CustomerAccountSystemID",
                ResourceHelper.GetResourceString("DataContextSymbol_CustomerAccountSystemId"),
                false,
                new List<DataContextType>
                {
                    DataContextType.DeliveryGroup,
                    DataContextType.CutSheetElement,
                    DataContextType.CheckSheetElement,
                    DataContextType.CustomerAccount,
                    DataContextType.EngineeringJob,
                    DataContextType.Dispatch,
                    DataContextType.Order,
                    DataContextType.ShippingGroup,
                    DataContextType.TriangulationSheetElement,
                    DataContextType.Invoice
                })
        {
        }

        #endregion

        /// <summary>
        /// Function which returns the Customer Account System Id.
        /// </summary>
        /// <param name="currentDataSelection">Current DataProvider Selection.</param>
        /// <param name="value">Out param for Customer Account System Id.</param>
        /// <returns>True or false based on the Value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            // Overwrites the empty default; the lookup may return null, which still gives false
            // below.
            value = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<string, DataProviderBC>(DataProviderBC.CustomFunction.GetCustomerSystemID, new object[] { currentDataSelection });

            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
