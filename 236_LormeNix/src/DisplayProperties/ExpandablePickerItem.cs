/*
 * Pairs a value of type T with a display name and description for an expandable picker, where
 * equality looks only at the wrapped value. ToString takes the value's text from its TypeConverter
 * and falls back to the value's own ToString.
 */
using System;
using System.ComponentModel;

using LormeNix.Infrastructure.Resources.Strings;
using StringsInterface = LormeNix.Infrastructure.Resources.Strings.Strings;
namespace LormeNix.DisplayProperties
{
	[Serializable]
	public class ExpandablePickerItem<T> : IEquatable<ExpandablePickerItem<T>>
		where T : IEquatable<T>
    {
        private T displayItem;
        private readonly string name;
        private readonly string description;
		public T DisplayItem
		{
			get { return this.displayItem; }
			// The internal setter lets code in this assembly swap the value while the name and
			// description stay fixed.
			internal set {this.displayItem = value;}
		}
        public ExpandablePickerItem(T displayItem, string name, string description)
        {
            this.displayItem = displayItem;
            this.name = name;
            this.description = description;
        }
        /// <summary>
        /// Name and description are looked up through StringsInterface.Text once, at construction,
        /// and stored as plain strings.
        /// </summary>
        public ExpandablePickerItem(T displayItem, Enum name, Enum description)
            : this(displayItem, StringsInterface.Text(name), StringsInterface.Text(description))
        {

        }

        internal ExpandablePickerItem(ExpandablePickerItem<T> toCopy)
        {
            this.displayItem = toCopy.displayItem;
            this.name = toCopy.name;
            this.description = toCopy.description;
        }

        /// <summary>
        /// Copies the labels of toCopy but wraps a different value.
        /// </summary>
        internal ExpandablePickerItem(ExpandablePickerItem<T> toCopy, T displayItem)
        {
            this.displayItem = displayItem;
            this.name = toCopy.name;
            this.description = toCopy.description;
        }

        public string DisplayName
        {
            get { return this.name; }
        }
        public string DisplayDescription
        {
            get { return this.description; }
        }

		/// <summary>
		/// Handles translateable output for members using 
		/// EditorAttribute(typeof(ExpandablePickerTypeEditor), typeof(UITypeEditor)) to define their editor.
		/// </summary>
		/// <returns></returns>
        public override string ToString()
        {
            string displayText = null;
            TypeConverter converter = TypeDescriptor.GetConverter(this.DisplayItem);
            // A converter that can't produce a string, or one that yields null or empty text,
            // leads to the fallback below.
            if (converter != null && converter.CanConvertTo(typeof(string)))
            {
                displayText = (converter.ConvertTo(this.DisplayItem, typeof(string)) as string);
            }

            if (string.IsNullOrEmpty(displayText))
            {
                displayText = this.DisplayItem.ToString();
            }

            return displayText;
        }
        #region IEquatable<ExpandablePickerItem<T>> Members

		/// <summary>
		/// If this is failing, you probably need to implement
		/// IEquatable for this member's underlying type.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
        public override bool Equals(object obj)
        {
            ExpandablePickerItem<T> temp = obj as ExpandablePickerItem<T>;
            // Anything that isn't an ExpandablePickerItem<T>, including null, is unequal.
            return (null != temp && Equals(temp));
        }

        /// <summary>
        /// Returns one constant for every item, so items that are equal, which compare only
        /// DisplayItem, always share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public bool Equals(ExpandablePickerItem<T> other)
        {
            if (null == other)
            {
                return false;
            }

            // Name and description play no part here: two items with equal values and different
            // labels are equal.
            return this.DisplayItem.Equals(other.DisplayItem);
        }
        #endregion
	}
}
