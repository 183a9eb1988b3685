/*
 * User account list contract, exposing its view model and the embedded detail view.
 */
namespace LormeNix.Admin.UI.Security
{
    public interface IUserAccountList
    {
        UserAccountListViewModel ViewModel { get; set; }
        IUserAccountDetailView UserAccountDetailControl { get; }
    }
}
