/*
 * View contract for payment terms, exposing its view model and focusing a row's name field by
 * index.
 */
namespace LormeNix.Admin.UI.Configuration
{
    public interface IPaymentTermsListView
    {
        PaymentTermsListViewModel ViewModel { get; set; }

        void SetFocusOnNameField(int rowIdx);
    }
}
