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
    /// Holds the custom function InvoiceGroupReference.
    /// </summary>
    public sealed class InvoiceGroupReferenceSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvoiceGroupReferenceSymbol"/> class.
        /// </summary>
        public InvoiceGroupReferenceSymbol()
            : base(
                "InvoiceGroupReference",
                ResourceHelper.GetResourceString("DataContextSymbol_InvoiceGroupReference"),
                false,
                new List<DataContextType> { DataContextType.Order, DataContextType.Dispatch, DataContextType.Invoice })
        {
        }

        #endregion

        /// <summary>
        /// Function to return Invoice Group Reference.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Invoice Group Reference.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            EntityToken result = null;
            // The same call as DeliveryGroupReference but with the invoicing item-base kind.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataItemBaseData, new object[] { currentDataSelection, CommonBusinessObjectType.InvoicingItemBase });

            if (result != null)
            {
                value = result.Reference;
            }

            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
