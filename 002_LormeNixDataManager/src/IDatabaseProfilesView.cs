/*
 * Exposes a read-only DatabaseProfilesViewModel from any implementing view.
 */
namespace LormeNix.DataManager
{
  public interface IDatabaseProfilesView
  {
    DatabaseProfilesViewModel ViewModel
    {
      get;
    }
  }
}
