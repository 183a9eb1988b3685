using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  ///   Data access model representation of a collection of ApplicationCategories.
  /// </summary>
  public sealed class ApplicationCategoryCollection :
    IEnumerable<ApplicationCategoryHandle>
  {
    private ApplicationCategoryHandle _hangerAssembly;
    private ApplicationCategoryHandle _trussMember;
    private ApplicationCategoryHandle _trussPlate;

    private ApplicationCategoryHandle _selected;

    private IApplicationCategoryProvider[] _originalProviders = new IApplicationCategoryProvider[0];
    private Dictionary<Guid, ApplicationCategoryHandle> _active;

    /// <summary>
    /// Gets the Hanger Assembly Application Category.
    /// </summary>
    public ApplicationCategoryHandle HangerAssembly
    {
      get
      {
        if (_hangerAssembly == null)
        {
          _hangerAssembly = Find(ApplicationCategoryIds.HangerAssembly);
        }

        return _hangerAssembly;
      }
    }

    /// <summary>
    /// Gets the truss member Application Category.
    /// </summary>
    public ApplicationCategoryHandle TrussMember
    {
      get
      {
        if ( _trussMember == null )
        {
          _trussMember = Find(ApplicationCategoryIds.TrussMembers);
        }

        return _trussMember;
      }
    }

    /// <summary>
    /// Gets the truss plate Application Category.
    /// </summary>
    public ApplicationCategoryHandle TrussPlate
    {
      get
      {
        if (_trussPlate == null)
        {
          _trussPlate = Find(ApplicationCategoryIds.TrussPlates);
        }

        return _trussPlate;
      }
    }

    /// <summary>
    ///   Gets the number of items.
    /// </summary>
    public int Count
    {
      get { return _active.Count; }
    }

    /// <summary>
    /// Gets or sets the currently selected <see cref="ApplicationCategoryHandle"/>.
    /// </summary>
    public ApplicationCategoryHandle Selected
    {
      get { return _selected; }
      set { _selected = value; }
    }

    #region  Constructors

    /// <summary>
    /// Holds the providers as loaded, so that Rollback and Commit can compare against them. It is
    /// replaced after each successful commit.
    /// </summary>
    internal ApplicationCategoryCollection(IDataProvider parentProvider)
    {
      // This initializes our provider collection.
      _originalProviders = parentProvider.GetApplicationCategories(transaction: null).ToArray();

      Reinitialize();
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Handles are rebuilt from the original providers, so any unsaved adds, removes and edits are
    /// discarded. The sort is by name. Enumeration of the resulting dictionary is expected to
    /// follow insertion order, but Dictionary does not guarantee that order.
    /// </summary>
    private void Reinitialize()
    {
      List<ApplicationCategoryHandle> active = _originalProviders.Select(provider => CreateItem(provider)).ToList();

      active.Sort(
        (a, b) =>
        {
          return string.Compare(a.Name, b.Name);
        });

      _active = active.ToDictionary(h => h.Id);
    }

    /// <summary>
    ///   Rolls back any changes.
    /// </summary>
    internal void Rollback()
    {
      // Handles are recreated on rollback, so the selection is restored by id rather than by
      // reference.
      Guid idForSelected = _selected?.Id ?? Guid.Empty;

      // The cached well-known categories would point at discarded handles, so they are cleared and
      // found again on their next use.
      _hangerAssembly = null;
      _trussMember = null;
      _trussPlate = null;

      Reinitialize();

      _selected = idForSelected != Guid.Empty ? Find(idForSelected) : null;
    }

    /// <summary>
    ///   Commits any outstanding changes.
    /// </summary>
    /// <param name="transaction">define a transaction.</param>
    /// <param name="parentProvider">parent provider.</param>
    internal void Commit(Transaction transaction, IDataProvider parentProvider, DataSyncInfo syncInfo)
    {
      List<IApplicationCategoryProvider> syncedProviders = new List<IApplicationCategoryProvider>();

      // New items, and parents must be first to inserted since they are source ids for children.
      // Each will add a callback to append to the appropriate collection.

      // Do in foreach to ensure order since results are used in Linq OrderBy later in this function.
      foreach (ApplicationCategoryHandle applicationCategoryHandle in _active.Values.Where(appCat => appCat.IsUserDefined == false))
      {
        syncedProviders.Add(applicationCategoryHandle.Commit(transaction, parentProvider, syncInfo) );
      }

      // Do in foreach to ensure order since results are used in Linq OrderBy later in this function.
      foreach (ApplicationCategoryHandle applicationCategoryHandle in _active.Values.Where(appCat => appCat.IsUserDefined && appCat.IsNew).OrderBy(appCat => (appCat.Parent != Guid.Empty) ? 1 : 0))
      {
        syncedProviders.Add(applicationCategoryHandle.Commit(transaction, parentProvider, syncInfo));
      }

      // Setup and don't forget to remove active ids.
      // Any remaining items so far will be changed or deleted ids.

      // So we make a new collection of original provider items.
      // Then we'll compare what was returned from a commit for updated providers
      // with what remains in the original providers collection --
      // all of that gets deleted.
      Dictionary<Guid, IApplicationCategoryProvider> originalPackage = new Dictionary<Guid, IApplicationCategoryProvider>();

      // Only user-defined categories are candidates for deletion; built-in categories are never
      // removed here.
      foreach (IApplicationCategoryProvider provider in _originalProviders.Where(appCat => appCat.ApplicationCategory.IsUserDefined))
      {
        originalPackage.Add(provider.ApplicationCategory.Id, provider);
      }

      // Any package is both new/update to this dictionary.
      // Any packages remaining are delete candidates.
      foreach (ApplicationCategoryHandle applicationCategoryHandle in _active.Values.Where(appCat => appCat.IsUserDefined && !appCat.IsNew))
      {
        syncedProviders.Add(applicationCategoryHandle.Commit(transaction, parentProvider, syncInfo));

        // Whatever remains in the dictionary after this loop was removed by the user since the
        // last load, and is deleted below.
        originalPackage.Remove(applicationCategoryHandle.Id);
      }

      // Children are deleted before their parents.
      foreach (IApplicationCategoryProvider appCatProvider in originalPackage.Values.OrderBy(appCat => (appCat.ApplicationCategory.Parent == Guid.Empty) ? 1 : 0))
      {
        // Each deletion is recorded for sync by id before the provider deletes it.
        syncInfo.AddValue(DataTransfer.ApplicationCategoriesProviderId, appCatProvider.ApplicationCategory.Id.ToString());
        appCatProvider.Delete(transaction.Provider, appCatProvider);
      }

      // This will be passed to OnCommitComplete the callback function.
      IApplicationCategoryProvider[] arg = syncedProviders.ToArray();

      transaction.AddCallback(OnCommitComplete, arg);
    }

    /// <summary>
    /// Replaces the baseline only when the transaction completes, so a later Rollback reloads the
    /// committed state.
    /// </summary>
    private void OnCommitComplete(object arg)
    {
      _originalProviders = arg as IApplicationCategoryProvider[];
    }

    /// <summary>
    /// Adds the specified <paramref name="item"/> to the collection.
    /// </summary>
    /// <param name="item">item to add.</param>
    /// <exception cref="ArgumentException">An item with this id already exists.</exception>
    public void Add(ApplicationCategoryHandle item)
    {
      // Ids must be unique; a second add with the same id throws instead of replacing the existing
      // entry.
      if (_active.ContainsKey(item.Id))
        throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id), "item");

      _active.Add(item.Id, item);
    }

    /// <summary>
    /// Clears the selection if it is the removed item, then drops direct children only;
    /// grandchildren remain in the collection.
    /// </summary>
    private void RemoveInternal(ApplicationCategoryHandle handle)
    {
      _active.Remove(handle.Id);

      if (_selected?.Id == handle.Id)
      {
        _selected = null;
      }

      Guid idCategoryRemoved = handle.Id;
      if (idCategoryRemoved != Guid.Empty)
      {
        // Get rid of any children that were deleted
        foreach (ApplicationCategoryHandle childCat in ChildrenOf(idCategoryRemoved).ToArray())
        {
          _active.Remove(childCat.Id);
        }
      }
    }

    /// <summary>
    /// Removes the specified handle from the collection.
    /// </summary>
    /// <param name="item">item to remove.</param>
    /// <exception cref="ArgumentException">Thrown if the item is not in the collection.</exception>
    public void Remove(ApplicationCategoryHandle item)
    {
      ApplicationCategoryHandle handle = Find(item.Id);
      if (handle == null)
        throw new ArgumentException(string.Format("Item id {0} name {1} does not exist.", item.Id, item), "item");

      RemoveInternal(handle);
    }

    /// <summary>
    ///   Finds the specified id.
    /// </summary>
    /// <param name="id">identifier.</param>
    /// <returns>The item if that id is found; otherwise null.</returns>
    public ApplicationCategoryHandle Find(Guid id)
    {
      ApplicationCategoryHandle item;
      _active.TryGetValue(id, out item);
      
      return item;
    }

    /// <summary>
    /// Builds the name of each ApplicationCategory parent
    /// combined into a long string.
    /// </summary>
    /// <param name="appCat">application category.</param>
    /// <returns>Fullname of category.</returns>
    public string FullName(ApplicationCategoryHandle appCat)
    {
      string fullName = appCat.Name;
      // Walks up the parent chain and stops at a root or at a parent that is no longer active.
      // Example: for C whose parent is B, which is under A, the result is "A\B\C". A cycle in the
      // parent ids would loop forever.
      while (appCat != null && appCat.Parent != Guid.Empty)
      {
        ApplicationCategoryHandle parent = Find(appCat.Parent);
        if (parent == null)
        {
          break;
        }

        fullName = parent.Name + "\\" + fullName;
        appCat = parent;
      }

      return fullName;
    }

    /// <summary>
    ///   Gets all application categories having a specific parent.
    /// </summary>
    /// <param name="idParent">identifier to look for.</param>
    /// <returns>
    /// A sequence of ApplicationCategoryHandles
    /// for each category that has a matching parent.
    /// </returns>
    public IEnumerable<ApplicationCategoryHandle> ChildrenOf(Guid idParent)
    {
      return _active.Where(pair => pair.Value.Parent == idParent).Select(pair => pair.Value);
    }

    private ApplicationCategoryHandle CreateItem(IApplicationCategoryProvider provider)
    {
      return new ApplicationCategoryHandle(provider);
    }

    #endregion

    #region IEnumerable<ApplicationCategoryHandle> Member

    /// <summary>
    ///   Gets the enumerator.
    /// </summary>
    /// <returns>
    ///   <see cref="IEnumerator{ApplicationCategoryHandle}"/> object used to iterate the collection.
    /// </returns>
    public IEnumerator<ApplicationCategoryHandle> GetEnumerator()
    {
      foreach (KeyValuePair<Guid, ApplicationCategoryHandle> pair in _active)
      {
        yield return pair.Value;
      }
    }

    #endregion

    #region IEnumerable Member

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }
}
