using System;
using System.Collections.Generic;

using LormeNix.Utilities;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This display property enables the user to pick an item from a collection of enums.
	/// You may either create an EnumPicker for the entire set of enums, specific values, or a numeric range.
	/// This class makes extensive use of Reflection to parse the enum and populate the 
	/// drop-down list.  Certain attributes can be attached to each individual enum value.  This 
	/// class uses Reflection to extract the LocDisplayName attributes from the enum fields. If 
	/// there are no ResourceDisplayName attributes, then the class uses the strings returned by 
	/// Enum.ToString() and makes no attempt to localize them.  Additionally, rather than passing 
	/// around Infrastructure.Resources.Strings.UIStrings.  This class uses reflection as well in order to determine
	/// whether or not the enum is marked as obsolete.  Obsolete values may still be used, but they 
	/// will not appear in the drop-down list.
	/// </summary>
	[Serializable]
	[UIAutoTypeEditor(true)]
	public class EnumPicker : StringPicker, IEquatable<EnumPicker>
	{
		public EnumPicker(EnumPicker source) : base(source)
		{
			// base class does everything
		}
		/// <summary>
		/// Constructor for an EnumPicker list. The list will contain all the
		/// possible enum values. If Enum is localizable, then it must have
		/// a ResourceDefiniton attribute that references a validated resource.
		/// </summary>
		/// <param name="selectedValue">
		/// The enum you want selected initially.  If the value is obsolete, then no
		/// value will be selected.
		/// </param>
		public EnumPicker(Enum selectedValue)
		{
			// Contents must be filled first, because SetSelection looks the value up by its index
			// in Contents.
			this.PopulatePickerContentsWithEnumValues(selectedValue);

			this.SetSelection(selectedValue);
		}
		/// <summary>
		/// EnumPciker constructor more than a minimum and maximum value
		/// </summary>
		/// <param name="selectedValue"></param>
		/// <param name="minimumValue"></param>
		/// <param name="maximumValue"></param>
		public EnumPicker(Enum selectedValue, int minimumValue, int maximumValue)
		{
			foreach (Enum e in Enum.GetValues(selectedValue.GetType()))
			{
				// The (int)(object) unboxing requires an enum whose underlying type is int; other
				// underlying types throw InvalidCastException. Both bounds are inclusive, e.g. min
				// 2 and max 4 keep values 2, 3 and 4.
				if (!EnumDataExtractor.IsObsolete(e)
					&& ((int)(object)e) >= minimumValue 
					&& ((int)(object)e) <= maximumValue)

				{
					this.AddEnumValue(e);
				}
			}

			this.SetSelection(selectedValue);
		}
		/// <summary>
		/// EnumPicker constructor more than options
		/// </summary>
		/// <param name="selectedValue"></param>
		/// <param name="options"></param>
		public EnumPicker(Enum selectedValue, params Enum[] options)
		{
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}

			foreach (Enum option in options)
			{
				if (!EnumDataExtractor.IsObsolete(option))
				{
					this.AddEnumValue(option);
				}
			}

			this.SetSelection(selectedValue);
		}

		/// <summary>
		/// Returns zero-based index of enum value or -1 if enum value is not contained in the collection.
		/// </summary>
		/// <param name="enumValue"></param>
		/// <returns></returns>
		public int IndexOf(Enum enumValue)
		{
			// Some contents may not actually represent elements of the same enum type.
			// This is to allow for a combination of discrete enums and enum ranges.
			// Validate against the exact enum type when searching.
			Type selected = enumValue.GetType();
			for (int i = 0; i < this.Contents.Count; i++)
			{
				StringPickerNode node = this.Contents[i];
				Type candidate = node.data.GetType();
				if (candidate.Equals(selected) && enumValue.Equals(node.data))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns true if the enum value is contained in the collection, and false otherwise.
		/// </summary>
		/// <param name="enumValue"></param>
		/// <returns></returns>
		public bool Contains(Enum enumValue)
		{
			return (this.IndexOf(enumValue) != -1);
		}
		/// <summary>
		/// Tries To add the enumvalues
		/// </summary>
		/// <param name="enumValue"></param>
		/// <returns></returns>
		protected int AddEnumValue(Enum enumValue)
		{
			int retVal = -1;

			// Values hidden by DynamicBrowsableConfigAttribute are not added, and -1 is returned.
			if (DynamicBrowsableConfigAttribute.IsSettingVisible(enumValue))
			{
				string displayName = EnumDataExtractor.ExtractDisplayName(enumValue);
				retVal = Contents.Add(new StringPickerNode(displayName, enumValue));
			}

			return retVal;
		}

		/// <summary>
		/// Define the default select enum for the selected value from the list of values.
		/// </summary>
		/// <param name="enumValue"></param>
		protected void SetSelection(Enum enumValue)
		{
			int selection = this.IndexOf(enumValue);

			// A value that is not listed, such as an obsolete one, leaves the first entry
			// selected.
			if (selection == -1)
			{
				this.CurrentIndex = 0;
			}
			else
			{
				this.CurrentIndex = selection;
			}
		}

		/// <summary>
		/// Build a picker collection of all enum values that are indicated by annontations as
		/// user-selectable. Ignore 'Obsolete' values.
		/// </summary>
		/// <param name="selectedValue"></param>
		protected void PopulatePickerContentsWithEnumValues(Enum selectedValue)
		{
			Array allValues = Enum.GetValues(selectedValue.GetType());
			
			// Sortable enums are ordered by ascending sort hint. List.Sort is not stable, so
			// values with equal hints may come out in any order.
			if (EnumDataExtractor.IsEnumSortable(selectedValue))
			{
				// build a sortable collection
				List<SortableEnum> sortedEnum = new List<SortableEnum>();
				foreach (Enum current in allValues)
				{
					if (!EnumDataExtractor.IsObsolete(current))
					{
						sortedEnum.Add(new SortableEnum(current, EnumDataExtractor.ExtractSortHint(current)));
					}
				}

				sortedEnum.Sort(new EnumSort());

				foreach (SortableEnum se in sortedEnum)
				{
					AddEnumValue(se.EnumValue);
				}
			}
			else
			{
				// just add the items in the order they appear in the enum

				foreach (Enum current in allValues)
				{
					if (!EnumDataExtractor.IsObsolete(current))
					{
						AddEnumValue(current);
					}
				}
			}
		}

		#region IEquatable<TypePicker> Members

		/// <summary>
		///        1. Obvious.  The pickers must be the same type to be equal.
		///        2. The pickers must have the same number of elements.
		///        3. The indices into the list must be the same.  
		///        4. The underlying data must be the same at each index.  
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(EnumPicker other)
		{
			// Defers entirely to StringPicker's equality.
			return base.Equals(other);
		}

		#endregion

		#region private sorting classes

		private class SortableEnum
		{
			private Enum enumValue;
			private int sortHint;

			public SortableEnum(Enum enumValue, int sortHint)
			{
				this.enumValue = enumValue;
				this.sortHint = sortHint;
			}

			public Enum EnumValue
			{
				get { return this.enumValue; }
			}

			public int SortHint
			{
				get { return this.sortHint; }
			}
		}

		private class EnumSort : IComparer<SortableEnum>
		{
			#region IComparer<TypeSort> Members

			int IComparer<SortableEnum>.Compare(SortableEnum x, SortableEnum y)
			{
				// Nulls sort before any non-null entry; two nulls are equal.
				if (null == x)
				{
					if (null != y)
					{
						return -1;
					}
					else
					{
						return 0;
					}
				}
				else
				{
					if (null == y)
					{
						return 1;
					}
				}

				return x.SortHint.CompareTo(y.SortHint);
			}

			#endregion
		}
		#endregion
	}
}
