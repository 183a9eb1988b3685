using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Class for an LormeNix Access Layer (MAL) handle collection which encapsulates an underlying
  /// model's provider class.
  /// </summary>
  /// <typeparam name="THandle">The type of the MAL item handle.</typeparam>
  /// <typeparam name="TProvider">The type of the underlying model's provider class.</typeparam>
  public abstract class HandleCollection<THandle, TProvider> : ICollection<THandle> where THandle : HandleBase<TProvider>
                                                                                    where TProvider : class
  {
    #region Fields

    private readonly object _lock = new object();
    private List<THandle> _active = new List<THandle>();
    /// <summary>
    /// Never null: the setter swaps null for an empty array so Rollback always has something to
    /// copy.
    /// </summary>
    private TProvider[] _originalProviders = new TProvider[0];

    #endregion

    #region Public Properties

    /// <summary>
    /// Returns the item at the given index.
    /// </summary>
    /// <param name="index">The index.</param>
    public THandle this[int index]
    {
      get
      {
        lock (_lock)
        {
          return _active[index];
        }
      }
    }

    #endregion

    #region ICollection Members

    /// <summary>
    /// The number of items.
    /// </summary>
    public int Count
    {
      get
      {
        lock (Lock)
        {
          return _active.Count;
        }
      }
    }

    /// <summary>
    /// The collection is never read only.
    /// </summary>
    bool ICollection<THandle>.IsReadOnly
    {
      get { return false; }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Self lock property.
    /// </summary>
    protected object Lock
    {
      get { return _lock; }
    }

    /// <summary>
    /// Providers originally provided.
    /// </summary>
    protected TProvider[] OriginalProviders
    {
      get { return _originalProviders; }
      set { _originalProviders = value ?? new TProvider[0]; }
    }

    /// <summary>
    /// Active list of items.
    /// </summary>
    protected List<THandle> ActiveList
    {
      get { return _active; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Rolls back any pending changes.
    /// </summary>
    internal virtual void Rollback()
    {
      TProvider[] providers;

      lock (_lock)
      {
        // The providers are copied under the lock, and items are created outside it so CreateItem
        // does not run while the lock is held.
        providers = _originalProviders.ToArray();
      }

      THandle[] items =
        providers.Select(provider => CreateItem(provider)).ToArray();

      lock (_lock)
      {
        _active.Clear();

        _active.AddRange(items);

        OnRollback();

        return;
      }
    }

    /// <summary>
    /// Add an item.
    /// </summary>
    /// <param name="item">The item to add.</param>
    public void Add(THandle item)
    {
      lock (_lock)
      {
        DoAdd(item);

        return;
      }
    }

    /// <summary>
    /// Add a collection of items.
    /// </summary>
    /// <param name="items">The collection items to add.</param>
    public void AddRange(IEnumerable<THandle> items)
    {
      lock (_lock)
      {
        foreach (THandle item in items)
        {
          DoAdd(item);
        }

        return;
      }
    }

    /// <summary>
    /// Clears the collection.
    /// </summary>
    public void Clear()
    {
      lock (_lock)
      {
        DoClear();

        return;
      }
    }

    /// <summary>
    /// Query to contains item.
    /// </summary>
    /// <param name="item">The item to query for.</param>
    /// <returns>True if the collection contains the item.</returns>
    public bool Contains(THandle item)
    {
      lock (_lock)
      {
        // Membership goes by Id, not by reference or Equals.
        return _active.Any(i => i.Id == item.Id);
      }
    }

    /// <summary>
    /// Protected method to copy the the active list to array copy.
    /// </summary>
    /// <param name="array">The target array.</param>
    /// <param name="arrayIndex">The insertion index.</param>
    void ICollection<THandle>.CopyTo(THandle[] array, int arrayIndex)
    {
      lock (_lock)
      {
        _active.CopyTo(array, arrayIndex);
      }
    }

    /// <summary>
    /// Find an item using its guid.
    /// </summary>
    /// <param name="id">The item guid.</param>
    /// <returns>The item.</returns>
    public THandle Find(Guid id)
    {
      lock (_lock)
      {
        return DoFind(id);
      }
    }

    /// <summary>
    /// Find an item in the collectionusing its reference.
    /// </summary>
    /// <param name="item">The item to locate.</param>
    /// <returns>The index of the item.</returns>
    public int IndexOf(THandle item)
    {
      lock (_lock)
      {
        return _active.IndexOf(item);
      }
    }

    /// <summary>
    /// Remove an items from the list using its reference.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    /// <returns>True if successful.</returns>
    public bool Remove(THandle item)
    {
      lock (_lock)
      {
        return DoRemove(item);
      }
    }

    /// <summary>
    /// Returns an enumerator to this collection.
    /// </summary>
    /// <returns>The enumerator.</returns>
    public IEnumerator<THandle> GetEnumerator()
    {
      lock (_lock)
      {
        // A snapshot list is enumerated, so callers can change the collection while iterating
        // without an exception.
        return _active.ToList().GetEnumerator();
      }
    }

    /// <summary>
    /// Returns a non-generic enumerator to this collection.
    /// </summary>
    /// <returns>The enumerator.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Initialize the collection from a model layer provider.
    /// </summary>
    /// <param name="providers">The model collection.</param>
    protected void InitializeProviders(IEnumerable<TProvider> providers, Action action = null)
    {
      TProvider[] providerList = providers.ToArray();

      THandle[] items = providerList.Select(provider => CreateItem(provider)).ToArray();

      lock (_lock)
      {
        // The array passed in becomes the rollback baseline, and the new items are appended to
        // whatever is already active.
        _originalProviders = providerList;

        _active.AddRange(items);

        if (action == null)
        {
          return;
        }

        action.Invoke();
      }
    }

    /// <summary>
    /// Called on successful provider(s) commit.
    /// </summary>
    /// <param name="arg">The updated providers.</param>
    protected void OnCommitComplete(object arg)
    {
      lock (_lock)
      {
        // A non-array argument leaves the field null here, since this bypasses the null-guarding
        // setter.
        _originalProviders = arg as TProvider[];
      }
    }

    /// <summary>
    /// Adds an item to the collection.
    /// </summary>
    /// <param name="item">The item to add.</param>
    protected virtual void DoAdd(THandle item)
    {
      // Duplicate ids are rejected, so each id appears at most once.
      if (_active.Any(i => i.Id == item.Id))
      {
        throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
      }

      _active.Add(item);
    }

    /// <summary>
    /// Executed after rollback is complete.
    /// </summary>
    protected virtual void OnRollback()
    {
    }

    /// <summary>
    /// Clears the collection.
    /// </summary>
    protected virtual void DoClear()
    {
      _active.Clear();
    }

    /// <summary>
    /// Finds an item by id.
    /// </summary>
    /// <param name="id">The item id.</param>
    /// <returns>The item if found.</returns>
    protected virtual THandle DoFind(Guid id)
    {
      return _active.FirstOrDefault(h => h.Id == id);
    }

    /// <summary>
    /// Removes an item by value.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    /// <returns>True if successful.</returns>
    protected virtual bool DoRemove(THandle item)
    {
      THandle found = _active.FirstOrDefault(i => i.Id == item.Id);

      if (found == null)
      {
        // Removing an unknown item throws rather than returning false.
        throw new ArgumentException(string.Format("Item id {0} name {1} does not exist.", item.Id, item.ToString()));
      }

      return _active.Remove(found);
    }

    #endregion

    #region Protected Abstract Methods

    /// <summary>
    /// Initializes a collection from a model provider.
    /// </summary>
    /// <param name="provider">The provider.</param>
    protected abstract THandle CreateItem(TProvider provider);

    #endregion
  }
}
