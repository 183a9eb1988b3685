/*
 * Resolves the CompanyID report symbol for a customer-related selection in ten context types, from
 * delivery group to invoice. Evaluate normalizes the selection through the data provider manager.
 * It then runs DataProviderBC's customer-information custom function through the default
 * transaction manager, which answers with a list of string pairs. The second string of the first
 * pair is the result. CustomerNameSymbol makes the same call and reads the first string instead.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Reporting.DataAccess;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Holds the custom function CompanyId.
    /// </summary>
    public sealed class CompanyIdSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompanyIdSymbol"/> class.
        /// </summary>
        public CompanyIdSymbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_Customer"),
                "CompanyID",
                ResourceHelper.GetResourceString("DataContextSymbol_CompanyId"),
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
        /// Function which returns the Company Id.
        /// </summary>
        /// <param name="currentDataSelection">Current DataProvider Selection.</param>
        /// <param name="value">Out param for Company Id.</param>
        /// <returns>True or false based on the Value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Correcting first means the custom function sees the normalized selection;
            // reassigning the parameter leaves the caller's own reference untouched.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The out value starts empty so that it is still assigned when the call returns null
            // or an empty list.
            value = string.Empty;

            var result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<System.Tuple<string, string>>, DataProviderBC>(DataProviderBC.CustomFunction.GetCustomerInfomrationData, new object[] { currentDataSelection });

            // A null list and an empty list are treated alike and leave the id empty.
            if (result != null && result.Any())
            {
                // Only the first pair counts: a result of [("North", "42"), ("South", "7")] gives
                // "42".
                value = result.First().Item2;
            }

            // Success means a non-blank id; an id of only spaces is still written to value but
            // reported as false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
