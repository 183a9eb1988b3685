/*
 * Extends List<T> with deep copy and shallow copy operations. Items that implement ICloneable are
 * cloned; all other items are copied as they are.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public class ExtendedList<T> : List<T>, ICloneable
	{
		#region Implementation of ICloneable
		public virtual object Clone()
		{
            ExtendedList<T> clone = (ExtendedList<T>)ShallowClone();
			// Each slot that holds an ICloneable item is replaced with that item's clone. Slots
			// for non-cloneable items keep the shared item.
			for(int i = this.Count - 1; i >= 0; --i)
			{
				ICloneable isItemClonable = (object)this[i] as ICloneable;
				clone[i] = (isItemClonable == null) ? this[i] : ((T)(isItemClonable.Clone()));
			}
			return clone;
		}
		public virtual object ShallowClone()
		{
            ExtendedList<T> clone = (ExtendedList<T>)this.MemberwiseClone();
			// MemberwiseClone leaves the clone sharing the source's internal array. Changing
			// Capacity makes List<T> allocate a new array each time: for example, a capacity of 4
			// becomes 5 and then 4 again. The clone then owns its own storage.
			clone.Capacity++;
			clone.Capacity--;
			return clone;
		}
		#endregion
		#region IClone Members
		public virtual void Copy(ExtendedList<T> from)
		{
			if (from == null)
			{
				return;
			}
			if (this == from)
			{
				return;
			}
			this.Clear();
			for (int i = 0; i < from.Count; i++)
			{
				ICloneable isItemClonable = (object)from[i] as ICloneable;
				this.Add((isItemClonable == null) ? from[i] : ((T)(isItemClonable.Clone())));
			}
		}
		public virtual void ShallowCopy(ExtendedList<T> from)
		{
			if (from == null)
			{
				return;
			}
			if (this == from)
			{
				return;
			}
			this.Clear();
			// Unlike Copy, this adds the same item references without cloning any of them.
			this.AddRange(from);
		}
		#endregion
		#region Methods
		public virtual void Initialize()
		{
		}
		#endregion

		#region Constructors
		public ExtendedList()
		{
		}
		#endregion
		#region Serialization Methods
		protected ExtendedList(SerializationInfo info, StreamingContext context)
		{
            SerializationHelper.SetFields(this, info, context);
		}
		#endregion
	}
}
