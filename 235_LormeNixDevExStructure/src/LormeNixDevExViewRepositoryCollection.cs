/*
 * Wraps a grid ViewRepositoryCollection supplied by the caller, keeps it reachable internally, and
 * lets LormeNix grid views be added to it.
 */
using DevExpress.XtraGrid.Repository;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExViewRepositoryCollection
  {
    private ViewRepositoryCollection _wrappedViewRepositoryCollection;
    internal ViewRepositoryCollection WrappedViewRepositoryCollection
    {
      get { return _wrappedViewRepositoryCollection; }
    }
  
    public LormeNixDevExViewRepositoryCollection(ViewRepositoryCollection collection)
    {
      _wrappedViewRepositoryCollection = collection;
    }

    public void AddBaseViewtoWrappedViewCollection(LormeNixDevExGridView view)
    {
       // Unwraps the grid view and adds it through AddRange as a one-element array.
       _wrappedViewRepositoryCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]{ view.WrappedGridView });
    }
  }
}
