/*
 * Holds an ordered, non-empty list of picker items that share one property-grid row and can be
 * edited together or one at a time. Whether item values differ decides the display text: identical
 * values collapse to one item's text, while differing ones are joined with the converter's
 * separator. The type describes itself to TypeDescriptor, so the grid uses
 * ExpandableItemsConverter<T> and ExpandableItemEditor<T> for it. Equality and cloning work over
 * the items in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
	[Serializable]
	[GenericPicker]
	public class ExpandableItemsPicker<T> : IEquatable<ExpandableItemsPicker<T>>, ICustomTypeDescriptor, ICloneable where T : IEquatable<T>
	{
		#region Members

		/// <summary>
		/// The list object is never replaced after construction, but the editor and descriptors
		/// change its items' display values in place.
		/// </summary>
		private readonly IList<ExpandablePickerItem<T>> expandableItems;

		#endregion

		#region Properties

		[Browsable(false)]
		public IEnumerable<ExpandablePickerItem<T>> ExpandableItems
		{
			get { return expandableItems; }
		}
		
		#endregion
		
		#region Constructor

		public ExpandableItemsPicker(IEnumerable<ExpandablePickerItem<T>> expandableItems)
		{
			if (expandableItems == null)
			{
				throw new ArgumentNullException("expandableItems");
			}
			if (expandableItems.Count() == 0)
			{
				throw new ArgumentException("expandableItems cannot be empty.", "expandableItems");
			}

			// Copies into a new list, so later changes to the caller's sequence do not alter this
			// picker.
			this.expandableItems = new List<ExpandablePickerItem<T>>(expandableItems);
		}
		
		public ExpandableItemsPicker(ExpandableItemsPicker<T> toCopy)
		{
			// Preallocates the capacity, then builds each item through ExpandablePickerItem<T>'s
			// one-argument constructor.
			this.expandableItems = new List<ExpandablePickerItem<T>>(toCopy.ExpandableItems.Count());
			foreach (ExpandablePickerItem<T> item in toCopy.ExpandableItems)
			{
				this.expandableItems.Add(new ExpandablePickerItem<T>(item));
			}
		}
		
		#endregion

		#region Variance

		[Browsable(false)]
		public bool ItemValuesVary
		{
			get
			{
				int count = this.ExpandableItems.Count();
				// Compares neighbours and stops at the first difference; for values (1, 1, 2) it
				// returns true at index 2, and a single item never varies.
				for (int index = 1; index < count; ++index)
				{
					T previous = this.ExpandableItems.ElementAt(index - 1).DisplayItem;
					T current = this.ExpandableItems.ElementAt(index).DisplayItem;

					if (!previous.Equals(current))
					{
						return true;
					}
				}

				return false;
			}
		}

		#endregion

		#region Overrided Methods

		public override string ToString()
		{
			string text = string.Empty;
			if (this.ExpandableItems.Count() > 0)
			{
				// Example: values (1, 2) give both item strings joined by " : ", while (1, 1)
				// gives only the first item's text.
				if (this.ItemValuesVary)
				{
					foreach (ExpandablePickerItem<T> item in this.ExpandableItems)
					{
						string itemString = item.ToString();
						text += itemString + ExpandableItemsConverter<T>.separator;
					}
					text = text.Remove(text.Length - ExpandableItemsConverter<T>.separator.Length, ExpandableItemsConverter<T>.separator.Length);
				}
				else
				{
					text = this.ExpandableItems.ElementAt(0).ToString();
				}
			}
			else
			{
				// Fallback text for an empty list.
				text = "Expandable Picker";
			}
			return text;
		}
		
		#endregion

		#region IEquatable<ExpandableItemsPicker<T>>
		
		public bool Equals(ExpandableItemsPicker<T> other)
		{
			if (other == null)
			{
				return false;
			}

			// Order matters: the same items in a different order are not equal.
			if (this.ExpandableItems.Count() == other.ExpandableItems.Count())
			{
				int count = this.ExpandableItems.Count();
				for (int index = 0; index < count; ++index)
				{
					if (!this.ExpandableItems.ElementAt(index).Equals(other.ExpandableItems.ElementAt(index)))
					{
						return false;
					}
				}
				return true;
			}

			return false;
		}
		
		public override bool Equals(object obj)
		{
			ExpandableItemsPicker<T> other = obj as ExpandableItemsPicker<T>;
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			// A constant hash stays consistent with the content-based Equals, at the cost of every
			// picker sharing one hash bucket.
			return 0;
		}
		
		#endregion

		#region ICustomTypeDescriptor Members
		
		public TypeConverter GetConverter()
		{
			return new ExpandableItemsConverter<T>();
		}
		
		public Object GetEditor(Type editorBaseType)
		{
			// editorBaseType is ignored, so every editor request gets an ExpandableItemEditor<T>.
			return new ExpandableItemEditor<T>();
		}
		
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			// The true argument makes TypeDescriptor skip this ICustomTypeDescriptor
			// implementation, which avoids a call back into these methods.
			return TypeDescriptor.GetAttributes(this, true);
		}

		String ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		String ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(this, attributes, true);
		}
		
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return TypeDescriptor.GetProperties(this, new Attribute[0], true);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// Property values are read from the picker itself.
			return this;
		}
		
		#endregion

		#region ICloneable

		object ICloneable.Clone()
		{
			return new ExpandableItemsPicker<T>(this);
		}
		
		#endregion
	}
}
