using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// The job creator's tab for a new order transaction (its reference and purchase order number rules check it).
    /// </summary>
    public class NewOrderTransactionTabViewModel : EmptyViewModel
    {
    }
}
