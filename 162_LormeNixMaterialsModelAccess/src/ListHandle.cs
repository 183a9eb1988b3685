using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Base class for a list of items backed by a model provider.
  /// </summary>
  public abstract class ListHandle<TItem, TProvider> : HandleBase, IList<TItem> where TProvider : class
  {
    #region Fields

    private readonly List<TItem> _active = new List<TItem>();
    private TProvider _provider = null;

    #endregion

    #region IList Members

    /// <summary>
    /// Gets the item according to its index.
    /// </summary>
    public TItem this[int index]
    {
      get
      {
        return _active[index];
      }

      set
      {
        _active[index] = value;

        Altered = true;
      }
    }

    /// <summary>
    /// The number of items in the collection.
    /// </summary>
    public int Count
    {
      get { return _active.Count; }
    }

    /// <summary>
    /// Overrides the read only flag.
    /// </summary>
    bool ICollection<TItem>.IsReadOnly
    {
      // This reports the inner List's flag, which is always false.
      get { return ((IList<TItem>)_active).IsReadOnly; }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// The active list property.
    /// </summary>
    protected List<TItem> ActiveList
    {
      get { return _active; }
    }

    /// <summary>
    /// Model provider.
    /// </summary>
    protected TProvider Provider
    {
      get { return _provider; }
      set { _provider = value; }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ListHandle()
    {
    }

    /// <summary>
    /// Constructor which takes a collection of items.
    /// </summary>
    /// <param name="items">The items.</param>
    public ListHandle(IEnumerable<TItem> items)
    {
      if (items == null) { throw new ArgumentNullException("items"); }

      _active.AddRange(items);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Set the list of items.
    /// </summary>
    /// <param name="items">The list of items.</param>
    public virtual void Set(IEnumerable<TItem> items)
    {
      if (items == null) { throw new ArgumentNullException("items"); }

      // Set replaces the contents without marking Altered; Replace is the variant that marks the
      // change.
      _active.Clear();
      _active.AddRange(items);

      return;
    }

    /// <summary>
    /// Checks for contained items.
    /// </summary>
    /// <param name="item">The item to check.</param>
    /// <returns>True if the item is contained within the list.</returns>
    public bool Contains(TItem item)
    {
      if (item == null) { throw new ArgumentNullException("item"); }

      return _active.Contains(item);
    }

    /// <summary>
    /// Find an item within the list and return its index.
    /// </summary>
    /// <param name="item">The item to find.</param>
    /// <returns>The index or -1 if not found.</returns>
    public virtual int IndexOf(TItem item)
    {
      if (item == null) { throw new ArgumentNullException("item"); }

      return _active.IndexOf(item);
    }

    /// <summary>
    /// Adds a new item.
    /// </summary>
    /// <param name="item">The new item to add.</param>
    public virtual void Add(TItem item)
    {
      if (item == null) { throw new ArgumentNullException("item"); }

      _active.Add(item);

      Altered = true;
    }

    /// <summary>
    /// Adds a new list of items.
    /// </summary>
    /// <param name="items">The items to add.</param>
    public void AddRange(IEnumerable<TItem> items)
    {
      if (items == null) { throw new ArgumentNullException("items"); }

      foreach (var item in items)
      {
        Add(item);
      }

      return;
    }

    /// <summary>
    /// Copy an array of items to the list.
    /// </summary>
    /// <param name="array">The array of items to copy.</param>
    /// <param name="arrayIndex">The destination.</param>
    void ICollection<TItem>.CopyTo(TItem[] array, int arrayIndex)
    {
      if (array == null) { throw new ArgumentNullException("array"); }

      _active.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Clears the list of items.
    /// </summary>
    public virtual void Clear()
    {
      Altered |= (_active.Count > 0);

      _active.Clear();
    }

    /// <summary>
    /// Insert an item at a specified location.
    /// </summary>
    /// <param name="index">The index location.</param>
    /// <param name="item">The item to insert.</param>
    public virtual void Insert(int index, TItem item)
    {
      if (item == null) { throw new ArgumentNullException("item"); }

      // An index that is out of range, including one equal to Count, appends instead of throwing.
      if (index < 0 || index >= Count)
      {
        Add(item);

        return;
      }

      _active.Insert(index, item);

      Altered = true;
    }

    /// <summary>
    /// Inserts an collection of items after a particular item.
    /// </summary>
    /// <param name="index">The item location to insert after.</param>
    /// <param name="items">The items to insert.</param>
    public virtual void InsertAfter(int index, IEnumerable<TItem> items)
    {
      if (items == null) { throw new ArgumentNullException("items"); }

      // When the anchor is the last item or beyond, the items are appended. For example, with 3
      // items and an index of 2, the items go at the end.
      if (index >= (_active.Count - 1))
      {
        AddRange(items);

        return;
      }

      foreach (TItem item in items)
      {
        // The index is moved forward each time so the items keep their order: inserting [a, b]
        // after index 0 places them at 1 and 2.
        _active.Insert(++index, item);
      }

      // Altered is set even when items is empty.
      Altered = true;
    }

    /// <summary>
    /// Moves an item within the list.
    /// </summary>
    /// <param name="indexSrc">Source list location.</param>
    /// <param name="indexDst">Destination list location.</param>
    public void Move(int indexSrc, int indexDst)
    {
      var item = _active[indexSrc];

      _active.RemoveAt(indexSrc);

      // The destination is measured after the removal. For example, moving index 0 to 2 in [a, b,
      // c] gives [b, c, a].
      if (indexDst < _active.Count)
      {
        _active.Insert(indexDst, item);
      }
      else
      {
        _active.Add(item);
      }

      Altered = true;
    }

    /// <summary>
    /// Moves an item up by one in the list if possible.
    /// </summary>
    /// <param name="index">The list index location.</param>
    public void MoveUp(int index)
    {
      if (index < 1) { return; }

      Move(index, index - 1);
    }

    /// <summary>
    /// Moves an item down by one in the list if possible.
    /// </summary>
    /// <param name="index">The list index location.</param>
    public void MoveDown(int index)
    {
      // The last item and negative indexes are left where they are.
      if (index < 0 || index > (_active.Count - 2)) { return; }

      Move(index, index + 1);
    }

    /// <summary>
    /// Called on successful commit.
    /// </summary>
    /// <param name="arg">The updated model provider.</param>
    protected void OnCommitComplete(object arg)
    {
      // A provider of another type is stored as null.
      _provider = arg as TProvider;

      Altered = false;
    }

    /// <summary>
    /// Removes an item using its value.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    /// <returns>True if the item exists and is removed.</returns>
    public bool Remove(TItem item)
    {
      if (item == null) { throw new ArgumentNullException("item"); }

      bool result = _active.Remove(item);

      if (result) { Altered = true; }

      return result;
    }

    /// <summary>
    /// Removes an item using its index.
    /// </summary>
    /// <param name="index">The item index.</param>
    public void RemoveAt(int index)
    {
      _active.RemoveAt(index);

      Altered = true;
    }

    /// <summary>
    /// Replaces all items in the list.
    /// </summary>
    /// <param name="items">The collection of items to replace with.</param>
    public void Replace(IEnumerable<TItem> items)
    {
      Set(items);

      Altered = true;
    }

    /// <summary>
    /// Enumerator access function.
    /// </summary>
    /// <returns>The list enumerator.</returns>
    public IEnumerator<TItem> GetEnumerator()
    {
      return _active.GetEnumerator();
    }

    /// <summary>
    /// Gets the underlying list enumerator.
    /// </summary>
    /// <returns>The list enumerator.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }
}
