using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Collection whose items carry an ItemOrder and which always compares with order taken into
  /// account.
  /// </summary>
  [Serializable]
  [PersistentlySerializable]
  public class OrderedEntityCollection<T> : EntityCollection<T>, IOrderedEntityCollection 
    where T : IOrderable
  {
    /// <summary>
    /// Copies into a new list first, so the clone has its own backing storage.
    /// </summary>
    public override object Clone()
    {
      return new OrderedEntityCollection<T>(new List<T>(this));
    }

    /// <summary>
    /// Construct ordered entity collection.
    /// </summary>
    public OrderedEntityCollection()
    {
    }

    /// <summary>
    /// Construct ordered entity collection from an enumerable of objects.
    /// </summary>
    /// <param name="enumerable"></param>
    public OrderedEntityCollection(IEnumerable<T> enumerable)
      : this( new List<T>( enumerable ) )
		{
    }

		/// <summary>
		/// Construct ordered entity collection from a list objects.
		/// </summary>
		/// <param name="list"></param>
    public OrderedEntityCollection(List<T> list)
			: base(list)
		{
		}

    /// <summary>
    /// Sort collection by items order.
    /// </summary>
    public void Sort()
		{
			// Sorts through an ArrayList adapter over IList, which writes back through the
			// indexer. ArrayList.Sort is not stable, so items with equal ItemOrder may swap
			// places.
			ArrayList.Adapter(this).Sort(new OrderableComparer());
		}

    public override bool HasChanges(ChangeDetectionContext context, IEntityCollection other)
    {
      return ChangedEntityHelper.HasChangesFromEntityCollection(context, this, other, true);
    }

    public override LinkedCollection<ChangedEntity> GetChanges(ChangedEntityContext context, IEntityCollection other)
    {
      return ChangedEntityHelper.GetChangesFromEntityCollection(context, this, other, true);
    }

    private class OrderableComparer : IComparer
    {
      public int Compare(object x, object y)
      {
        // Plain subtraction can overflow for widely spaced ItemOrder values and then give the
        // wrong sign.
        return ((IOrderable)x).ItemOrder - ((IOrderable)y).ItemOrder;
      }
    }
	}
}
