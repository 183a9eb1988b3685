namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System.Collections.ObjectModel;
    using LormeNix.Fusion.Model;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Holds the custom function CurrentUser.
    /// </summary>
    public sealed class CurrentUserSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentUserSymbol"/> class.
        /// </summary>
        public CurrentUserSymbol()
            : base("CurrentUser", ResourceHelper.GetResourceString("DataContextSymbol_CurrentUser"), false, DataContextType.None)
        {
        }

        #endregion

        /// <summary>
        /// Function which returns the Current User.
        /// </summary>
        /// <param name="currentDataSelection">Current DataProvider Selection.</param>
        /// <param name="value">Out param for User.</param>
        /// <returns>True or false based on the Value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Independent of the selection, which is why this symbol is registered for
            // DataContextType.None.
            value = ApplicationModel.CurrentUser.UserName;

            // A blank user name reports no value rather than an empty field.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
