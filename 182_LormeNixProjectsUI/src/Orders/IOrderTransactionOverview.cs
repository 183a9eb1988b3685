/*
 * Contract exposing an order transaction view's view model and binding refresh.
 */
namespace LormeNix.Projects.UI.Orders
{
    public interface IOrderTransactionOverview
    {
        OrderTransactionOverviewViewModel ViewModel { get; set; }

        void RefreshPurchaseOrderNumberBinding();
    }
}
