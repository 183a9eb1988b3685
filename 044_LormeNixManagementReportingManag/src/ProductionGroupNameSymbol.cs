/*
 * Finds the production group for the current selection and returns its name through
 * DataProviderManagerBC.GetGroupName. Evaluate corrects the selection and prefers a top-level part
 * that is already typed ProductionGroup. Otherwise it starts from the first part and climbs its
 * Parent chain until it reaches a ProductionGroup part or a part with no parent.
 */
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Linq;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// DataProvider Symbol for Production Group Name
    /// </summary>
    public sealed class ProductionGroupNameSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionGroupNameSymbol"/> class.
        /// </summary>
        public ProductionGroupNameSymbol()
            : base("ProductionGroupName", ResourceHelper.GetResourceString("DataContextSymbol_ProductionGroupName"), false, DataContextType.ProductionGroup)
        {
        }

        /// <summary>
        /// Evaluates with the specified current data selection.
        /// </summary>
        /// <param name="currentDataSelection">The current data selection.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override bool Evaluate(System.Collections.ObjectModel.ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            // The null-conditional access lets a null corrected selection fall through to the null
            // check below, and an empty selection does the same.
            DataContextPart dataContextPart = currentDataSelection?.FirstOrDefault(dp => dp.ContextType == DataContextType.ProductionGroup) ??
                                              currentDataSelection?.FirstOrDefault();

            if (dataContextPart == null)
            {
                return false;
            }

            // Example: a Job part whose parent is a ProductionGroup part stops after one step,
            // while a chain with no such ancestor ends at its topmost part.
            while (dataContextPart.Parent != null && dataContextPart.ContextType != DataContextType.ProductionGroup)
            {
                dataContextPart = dataContextPart.Parent;
            }

            // The walk can end on a part of another type, so the type is checked again before
            // asking for a name.
            if (dataContextPart.ContextType == DataContextType.ProductionGroup)
            {
                value = DataProviderManagerBC.Instance.GetGroupName(dataContextPart);
                
                // This returns true whatever text GetGroupName gives, including an empty name,
                // unlike the blank checks used by the other symbols.
                return true;
            }

            return false;
        }
    }
}
