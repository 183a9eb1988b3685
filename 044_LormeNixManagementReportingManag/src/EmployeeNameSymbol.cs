namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Holds the custom function EmployeeName.
    /// </summary>
    public sealed class EmployeeNameSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmployeeNameSymbol"/> class.
        /// </summary>
        public EmployeeNameSymbol()
            : base(
                "EmployeeName",
                ResourceHelper.GetResourceString("DataContextSymbol_EmployeeName"),
                false,
                new List<DataContextType> { DataContextType.Employee })
        {
        }

        #endregion

        /// <summary>
        /// Function to return Employee Name.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for Employee Name.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            // Only the first entry is used when several employees match the selection.
            var result = DataProviderManagerBC.Instance.GetEmployeeInfo(currentDataSelection);

            if (result != null && result.Any())
            {
                // The name includes any suffix; result.Any() above keeps FirstOrDefault from
                // yielding the default pair.
                value = result.FirstOrDefault().Value.FullNameWithSuffix;
            }

            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
