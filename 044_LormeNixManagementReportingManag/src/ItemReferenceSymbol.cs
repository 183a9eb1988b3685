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
    /// Holds the custom function ItemReference.
    /// </summary>
    public sealed class ItemReferenceSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemReferenceSymbol"/> class.
        /// </summary>
        public ItemReferenceSymbol()
            : base(
                "ItemReference",
                ResourceHelper.GetResourceString("DataContextSymbol_ItemReference"),
                false,
                new List<DataContextType> { DataContextType.Dispatch })
        {
        }

        #endregion

        /// <summary>
        /// Function to return Item Reference.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Item Reference.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            EntityToken result = null;
            // Uses the production item kind and reads Name, not Reference.
            result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataItemBaseData, new object[] { currentDataSelection, CommonBusinessObjectType.ProductionItemBase });

            if (result != null)
            {
                value = result.Name;
            }

            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
