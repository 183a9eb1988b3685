/*
 * Resolves the CustomerName report symbol for the same ten customer-related context types as
 * CompanyIdSymbol. Evaluate normalizes the selection and calls DataProviderBC's
 * customer-information custom function through the default transaction manager. It takes the first
 * string of the first returned pair, from the same pair whose second string CompanyIdSymbol uses.
 * The boolean result reports whether a non-blank name was found.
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
    /// Holds the custom function Customer Name.
    /// </summary>
    public sealed class CustomerNameSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerNameSymbol"/> class.
        /// </summary>
        public CustomerNameSymbol()
            : base(
                ResourceHelper.GetResourceString("DataContextSymbolGroup_Customer"),
                "CustomerName",
                ResourceHelper.GetResourceString("DataContextSymbol_CustomerName"),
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
        /// Function to return Customer Name.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Customer Name.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The selection is normalized before the lookup, so both customer symbols query with
            // the same corrected input.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The empty default keeps the out parameter assigned when nothing comes back.
            value = string.Empty;

            // The custom function and arguments are the same as in CompanyIdSymbol, so both values
            // come from the same kind of answer.
            var result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<System.Tuple<string, string>>, DataProviderBC>(DataProviderBC.CustomFunction.GetCustomerInfomrationData, new object[] { currentDataSelection });

            // A null or empty list skips the read and leaves the name empty.
            if (result != null && result.Any())
            {
                // Item1 of the first pair is used: [("North", "42")] yields "North", and any later
                // pairs are ignored.
                value = result.First().Item1;
            }

            // A whitespace-only name counts as missing and returns false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
