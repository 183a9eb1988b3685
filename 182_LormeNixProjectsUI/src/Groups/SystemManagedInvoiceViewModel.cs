using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// The view model of the system managed invoice view.
    /// </summary>
    public class SystemManagedInvoiceViewModel : EmptyViewModel
    {
    }
}
