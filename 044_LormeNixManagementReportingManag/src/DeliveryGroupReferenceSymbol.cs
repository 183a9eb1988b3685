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
    /// Holds the custom function DeliveryGroupReference.
    /// </summary>
    public sealed class DeliveryGroupReferenceSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeliveryGroupReferenceSymbol"/> class.
        /// </summary>
        public DeliveryGroupReferenceSymbol()
            : base(
                "DeliveryGroupReference",
                ResourceHelper.GetResourceString("DataContextSymbol_DeliveryGroupReference"),
                false,
                new List<DataContextType> { DataContextType.DeliveryGroup, DataContextType.Dispatch })
        {
        }

        #endregion

        /// <summary>
        /// Function to return Delivery Group Reference.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Delivery Group Reference.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            EntityToken result = null;
            // The item-base kind chosen here decides which reference is read;
            // InvoiceGroupReference uses the same call with the invoicing kind.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataItemBaseData, new object[] { currentDataSelection, CommonBusinessObjectType.DeliveryItemBase });

            if (result != null)
            {
                // Reference is read here, whereas ItemReference reads Name from its token.
                value = result.Reference;
            }

            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
