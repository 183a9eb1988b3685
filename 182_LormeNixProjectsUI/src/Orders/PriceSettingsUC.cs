using System.Windows.Controls;

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    /// The price settings view of an order transaction. Its markup is not among the files and no
    /// view model of it is, so it is the plainest view: the pricing tab only tells its pricing
    /// events apart from the others by this type (a change from the price settings rebuilds the
    /// displayed pricing only).
    /// </summary>
    public class PriceSettingsUC : UserControl
    {
    }
}
