/*
 * Exposes a settable DataManagerTreeViewModel for any implementing view.
 */
namespace LormeNix.DataManager
{
  public interface IDataManagerTree
  {
    DataManagerTreeViewModel ViewModel
    {
      get;
      set;
    }
  }
}
