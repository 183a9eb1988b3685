using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Threading;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Specialized class that represents a collection of entities.
	/// </summary>
	/// <typeparam name="T"> The collect type. </typeparam>
  [Serializable]
  [PersistentlySerializable]
  public class EntityCollection<T> :
    ObservableCollection<T>,
    IEntityCollection,
    ICloneable,
    IMoveable
  {
    public EntityCollection()
		{
    }

    /// <summary>
    /// Insertion sort done in place through the indexer, so each shift raises a Replace change
    /// notification. It is stable because an element only moves past neighbours for which the
    /// comparer returns a positive value.
    /// </summary>
    public virtual void Sort(IComparer<T> comparer)
    {
      for (int index = 1; index < Count; index++)
      {
        // Get the current element
        T o = this[index];
        int j;

        // Move previous elements until we reach the position to place the current element
        for (j = index; j > 0 && comparer.Compare(this[j - 1], o) > 0; j--)
          this[j] = this[j - 1];

        // Put the current element in place
        this[j] = o;
      }
    }

    /// <summary>
    /// Construct entity collection from an enumerable of objects.
    /// </summary>
    /// <param name="enumerable"></param>
    public EntityCollection(IEnumerable<T> enumerable)
			: base(enumerable)
		{
    }

    /// <summary>
    /// Construct entity collection from a list objects.
    /// </summary>
    /// <param name="list"></param>
    public EntityCollection(IList<T> list)
			: base(list)
		{
		}

    /// <summary>
    /// Handlers are not serialized, so a deserialized collection starts with no subscribers on
    /// either event.
    /// </summary>
    [field: NonSerialized]
    protected override event PropertyChangedEventHandler PropertyChanged;
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, e);
      }
    }

    /// <summary>
    /// Notification that an item has been added or removed from the collection.
    /// </summary>
    [field: NonSerialized]
    public override event NotifyCollectionChangedEventHandler CollectionChanged;

    /// <summary>
    /// OnCollectionChanged
    /// </summary>
    /// <param name="e">
    /// Contains the event information.
    /// </param>
    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      // BlockReentrancy makes a handler that changes this collection during the notification
      // throw, unless there is at most one subscriber.
      using (BlockReentrancy())
      {
        ThreadingHelper.CollectionChanged(this, this.CollectionChanged, e);
      }
    }

    /// <summary>
    /// Lets derived classes subscribe to the shadowing PropertyChanged event, which is protected
    /// here and so cannot be reached from outside.
    /// </summary>
    protected void HookPropertyChangedEvent(
      PropertyChangedEventHandler eventHandler)
    {
      this.PropertyChanged += eventHandler;
    }

		/// <summary>
		/// Add all objects from an enumerable to this one.
		/// </summary>
		/// <example>
		/// Code example.
		/// <code>
		/// entityCollection.AddRange(EmptyCollection);
		/// </code>
		/// </example>
		/// <param name="enumerable"> An object that exposes the IEnumerable interface. </param>
    public void AddRange(IEnumerable<T> enumerable)
		{
			// Items are added one at a time, so each one raises its own Add notification.
			if (enumerable == null)
				throw new ArgumentNullException("enumerable");

			foreach (T value in enumerable)
        Add(value);
		}

    /// <summary>
    /// An empty Guid returns default(T) without a search. Items are cast to BaseEntity, so an item
    /// that is not a BaseEntity, or is null, throws in the lambda.
    /// </summary>
    public virtual T this[Guid key]
    {
      get
      {
        if (key == Guid.Empty)
          return default(T);

        return this.FirstOrDefault(entity => ((object)entity as BaseEntity).Id == key);
      }
    }

    /// <summary>
    /// A null key returns default(T); any other value goes on to the Guid lookup.
    /// </summary>
    public T this[Guid? key]
    {
      get
      {
        if (key == null)
          return default(T);

        return this[key.Value];
      }
    }

    /// <summary>
    /// Shallow copy: the new collection holds the same item references and has no subscribers.
    /// </summary>
    public virtual object Clone()
    {
      return new EntityCollection<T>(this);
    }

    #region IMoveable Members

    void IMoveable.Move(int oldIndex, int newIndex)
    {
      this.Move(oldIndex, newIndex);
    }

    #endregion


    /// <summary>
    /// The ordering flag is worked out from T, so an IOrderable element type gets order-aware
    /// comparison even without OrderedEntityCollection.
    /// </summary>
    public virtual bool HasChanges(ChangeDetectionContext context, IEntityCollection other)
    {
      return ChangedEntityHelper.HasChangesFromEntityCollection(context, this, other, typeof(IOrderable).IsAssignableFrom(typeof(T)));
    }

    public virtual LinkedCollection<ChangedEntity> GetChanges(ChangedEntityContext context, IEntityCollection other)
    {
      return ChangedEntityHelper.GetChangesFromEntityCollection(context, this, other, typeof(IOrderable).IsAssignableFrom(typeof(T)));
    }

    public virtual bool CopyTo(CopyToEntityContext context, IEntityCollection target)
    {
      return ChangedEntityHelper.CopyEntityCollection(context, this, target);
    }
  }
}
