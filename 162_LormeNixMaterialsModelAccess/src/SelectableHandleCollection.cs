using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Class for an LormeNix Access Layer (MAL) handle collection which encapsulates an underlying
  /// model's provider class.
  /// </summary>
  /// <typeparam name="THandle">The type of the MAL item handle.</typeparam>
  /// <typeparam name="TProvider">The type of the underlying model's provider class.</typeparam>
  public abstract class SelectableHandleCollection<THandle, TProvider> : HandleCollection<THandle, TProvider> where THandle : HandleBase<TProvider>
                                                                                    where TProvider : class
  {
    #region Fields

    private THandle _selected = null;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the currently selected item.
    /// </summary>
    public THandle Selected
    {
      get { return _selected; }
      set
      {
        // Any handle may be selected, even one that is not in the collection, and no change event
        // is raised.
        _selected = value;
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Executed after rollback is complete.
    /// </summary>
    protected override void OnRollback()
    {
      if (_selected != null)
      {
        // After rollback the selection is matched by Id to the newly created item, or cleared when
        // that id no longer exists.
        _selected = ActiveList.FirstOrDefault(i => i.Id == _selected.Id);
      }
    }

    /// <summary>
    /// Clears the collection.
    /// </summary>
    protected override void DoClear()
    {
      base.DoClear();

      _selected = null;
    }

    /// <summary>
    /// Removes an item by value.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    /// <returns>True if successful.</returns>
    protected override bool DoRemove(THandle item)
    {
      if (base.DoRemove(item))
      {
        // The selection is cleared only when the removed item has the selected Id.
        if (_selected != null && _selected.Id == item.Id)
        {
          _selected = null;
        }

        return true;
      }

      // This is reached only when the base removal returns false; a missing item already throws in
      // the base.
      return false;
    }

    #endregion
  }
}
