/*
 * View contract for the order transaction status list, letting its view model focus a detail's
 * value field and refresh the view.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Admin.UI.Configuration
{
    public interface IOrderTransactionStatusListView
    {
        OrderTransactionStatusListViewModel ViewModel { get; set; }

        void SetFocusOnValueField(TransactionStatusBlockDetail transactionStatusBlockDetail);
        void Refresh();
    }
}
