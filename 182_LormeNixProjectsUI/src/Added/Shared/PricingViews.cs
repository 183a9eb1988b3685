using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// The pricing details table (a pivot grid of the pricing of a structure's items), whose
    /// check edits the pivot grid's resource dictionary handles.
    /// </summary>
    public class PricingDetailsTable : UserControl
    {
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
    }
}
