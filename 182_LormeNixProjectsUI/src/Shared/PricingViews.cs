using System;
using System.Windows.Controls;
using DevExpress.Xpf.PivotGrid;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// The pricing details table (a pivot grid of the pricing of a structure's items), whose
    /// check edits the pivot grid's resource dictionary handles.
    /// </summary>
    public class PricingDetailsTable : UserControl
    {
        /// <summary>
        /// The table's view model (its data).
        /// </summary>
        public PricingDetailsTableViewModel ViewModel => DataContext as PricingDetailsTableViewModel;

        /// <summary>
        /// The pricing field a pivot grid field shows: the one its field name names, else none.
        /// </summary>
        public static PricingFields GetPricingField(PivotGridField field)
        {
            return field != null && Enum.TryParse(field.FieldName, out PricingFields pricingField)
                ? pricingField
                : PricingFields.None;
        }

        /// <summary>
        /// The mode of the pricing table a pivot grid shows (its view model's); undefined for a
        /// grid of no pricing table.
        /// </summary>
        public static PricingDetailsTableMode GetViewMode(PivotGridControl pivotGrid)
        {
            return (pivotGrid?.DataContext as PricingDetailsTableViewModel)?.ViewMode ?? PricingDetailsTableMode.Undefined;
        }
    }
}

namespace LormeNix.Projects.UI.Shared.OptionPricing
{
    /// <summary>
    /// The option pricing details table (a pivot grid of the pricing of a tract's options), whose
    /// check edits the option pricing table's resource dictionary handles.
    /// </summary>
    public class OptionPricingDetailsTable : UserControl
    {
        /// <summary>
        /// The table's view model (its data).
        /// </summary>
        public OptionPricingTableViewModel ViewModel => DataContext as OptionPricingTableViewModel;

        /// <summary>
        /// The pricing field a pivot grid field shows: the one its field name names, else none.
        /// </summary>
        public static PricingFields GetPricingField(PivotGridField field)
        {
            return PricingDetailsTable.GetPricingField(field);
        }

        /// <summary>
        /// The mode of the option pricing table a pivot grid shows (its view model's); undefined for
        /// a grid of no option pricing table.
        /// </summary>
        public static PricingDetailsTableMode GetViewMode(PivotGridControl pivotGrid)
        {
            return (pivotGrid?.DataContext as OptionPricingTableViewModel)?.ViewMode ?? PricingDetailsTableMode.Undefined;
        }
    }
}
