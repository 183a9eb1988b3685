/*
 * Supplies the property-grid conversion for ExpandableItemsPicker<T>: each picker item appears as
 * a child property, and the picker maps to and from text joined by " : ". Questions such as
 * standard values and convertibility go to T's own converter, through an ExpandableItemContext
 * built for the first item of the first selected picker. When several objects are selected, a
 * picker is read from each one and compared item by item, so items that differ show the shared
 * Varies text. Child descriptors write edits back through the parent property descriptor, so the
 * owning object receives the changed picker.
 */
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;

namespace LormeNix.DisplayProperties
{
	internal class ExpandableItemsConverter<T> : ExpandableObjectConverter where T : IEquatable<T>
	{
		#region Fields

		/// <summary>
		/// ConvertTo and ExpandableItemsPicker.ToString join with this value and ConvertFrom splits
		/// on it, so both directions depend on the same string.
		/// </summary>
		internal const string separator = " : ";
		#endregion

		#region ExpandableObjectConverter Methods

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			List<PropertyDescriptor> descriptorList = new List<PropertyDescriptor>();
			var picker = value as ExpandableItemsPicker<T>;
			// One descriptor per item, so the grid lists the items as child rows named by each
			// item's DisplayName.
			foreach (ExpandablePickerItem<T> item in picker.ExpandableItems)
			{
				ExpandableItemDescriptor descriptor = new ExpandableItemDescriptor(item, context);
				descriptorList.Add(descriptor);
			}

			return new PropertyDescriptorCollection(descriptorList.ToArray(), true);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			ITypeDescriptorContext itemContext;
			if (GetDefaultItemContext(context, out itemContext))
			{
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
				return converter.GetStandardValuesSupported(itemContext);
			}

			return base.GetStandardValuesSupported(context);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			IList<ExpandableItemsPicker<T>> pickerslist = GetPickersFromContext(context);
			ITypeDescriptorContext itemContext;
			// Example: if T's standard values are {X, Y} and the first picker has two items, two
			// pickers result, one with both items set to X and one with both set to Y.
			if (pickerslist.Count > 0 && GetDefaultItemContext(context, out itemContext))
			{
				StandardValuesCollection standardValues = TypeDescriptor.GetConverter(typeof(T)).GetStandardValues(itemContext);
				List<ExpandableItemsPicker<T>> pickers = new List<ExpandableItemsPicker<T>>();
				foreach (T item in standardValues)
				{
					List<ExpandablePickerItem<T>> items = new List<ExpandablePickerItem<T>>();
					foreach (ExpandablePickerItem<T> expItem in pickerslist[0].ExpandableItems)
					{
						// Each new item is built from the first picker's matching item plus the
						// standard value, so names and descriptions carry over.
						items.Add(new ExpandablePickerItem<T>(expItem, item));
					}
					pickers.Add(new ExpandableItemsPicker<T>(items));
				}

				return new StandardValuesCollection(pickers.ToArray());
			}

			return base.GetStandardValues(context);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			ITypeDescriptorContext itemContext;
			if (GetDefaultItemContext(context, out itemContext))
			{
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
				return converter.GetStandardValuesExclusive(itemContext);
			}

			return base.GetStandardValuesExclusive(context);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			ITypeDescriptorContext itemContext;
			if (GetDefaultItemContext(context, out itemContext))
			{
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
				return converter.CanConvertTo(itemContext, destType);
			}

			return base.CanConvertTo(context, destType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			ITypeDescriptorContext itemContext;
			if (GetDefaultItemContext(context, out itemContext))
			{
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
				return converter.CanConvertFrom(itemContext, sourceType);
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// Stays empty when the value is neither a picker nor a T and the selection is not an
			// array; destType is never consulted.
			string result = string.Empty;

			if (value is ExpandableItemsPicker<T>)
			{
				result = (value as ExpandableItemsPicker<T>).ToString();
			}
			else if (value is T)
			{
				result = ((T)value).ToString();
			}
			else if (context.Instance is System.Array) // Multiple objects selected
			{
				IList<ExpandableItemsPicker<T>> pickers = GetPickersFromContext(context);

				// Follow the pattern of GridItem.
				if (pickers.Count > 0)
				{
					ExpandableItemsPicker<T> picker = pickers[0];
					int itemCount = picker.ExpandableItems.Count();

					if (itemCount > 0)
					{
						// We only need a boolean per item since each item can vary.
						bool[] isVariedPreviouslyArray = new bool[itemCount];

						// Every other picker is compared against the first one, and |= keeps an
						// item flagged once any picker differs there.
						for (int pickerIndex = 1; pickerIndex < pickers.Count; ++pickerIndex)
						{
							if (pickers[pickerIndex].ExpandableItems.Count() == itemCount)
							{
								for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
								{
									T pickerItem = picker.ExpandableItems.ElementAt(itemIndex).DisplayItem;
									T otherPickerItem = pickers[pickerIndex].ExpandableItems.ElementAt(itemIndex).DisplayItem;

									// Example: pickers holding (A, B) and (A, C) leave the flags
									// as [false, true].
									isVariedPreviouslyArray[itemIndex] |= !pickerItem.Equals(otherPickerItem);
								}
							}
							else
							{
								// If the picker item counts don't match then we have to consider each item varied.
								for (int itemIndex = 0; itemIndex < isVariedPreviouslyArray.Length; ++itemIndex)
								{
									isVariedPreviouslyArray[itemIndex] = true;
								}

								// A count mismatch already marks everything varied, so the
								// remaining pickers need no checking.
								break;
							}
						}
						
						// If the item hasn't been varied previously, add it to the result. Otherwise add varies to the result.
						if (isVariedPreviouslyArray.All(vary => !vary))
						{
							result = picker.ToString();
						}
						else
						{
							for(int itemIndex = 0; itemIndex < isVariedPreviouslyArray.Length; ++itemIndex)
							{
								// For flags [false, true] this yields the first item's text, the
								// separator, then the Varies text.
								string itemString = isVariedPreviouslyArray[itemIndex] ? Strings.Text(PropertyStrings.Varies) : picker.ExpandableItems.ElementAt(itemIndex).ToString();
								result += itemString + separator;
							}
							// Strips the trailing separator that the loop leaves after the last
							// item.
							result = result.Remove(result.Length - separator.Length, separator.Length);
						}
					}
				}
			}

			return result;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// The current value of the first selected object is the template whose items receive
			// the parsed parts.
			ExpandableItemsPicker<T> picker = GetPickersFromContext(context)[0];
			// RemoveEmptyEntries drops empty pieces, so empty or whitespace-only input yields no
			// parts and the template picker is returned unchanged.
			string[] items = (value as string).Trim().Split(new string[] { ExpandableItemsConverter<T>.separator }, StringSplitOptions.RemoveEmptyEntries);

			if (items.Length != 0)
			{
                List<ExpandablePickerItem<T>> newItems = new List<ExpandablePickerItem<T>>();
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                var pickerItems = picker.ExpandableItems;
				// Example: with three items, "1 : 2 : 3" gives each item its own part, while "5"
				// or "1 : 2" applies the first part to all three.
				bool hasUserModifiedEachItem = items.Length == pickerItems.Count();
				for (int index = 0; index < pickerItems.Count(); ++index)
				{
					ExpandablePickerItem<T> item = pickerItems.ElementAt(index);

					string trimmedItemValue = hasUserModifiedEachItem ? items[index] : items[0];
					// A part equal to the Varies text gives that item no new value, so values that
					// differ across a multi-selection are kept.
					if (trimmedItemValue != Strings.Text(PropertyStrings.Varies))
					{
						ITypeDescriptorContext itemContext = new ExpandableItemContext(picker, item, context);
						// The item context lets T's converter see the picker and this item instead
						// of the outer property.
						object itemResult = converter.ConvertFrom(itemContext, culture, trimmedItemValue);
						if (itemResult != null && itemResult is T)
						{
							newItems.Add(new ExpandablePickerItem<T>(item, (T)itemResult));
						}
						else
						{
							// Any part that T's converter cannot turn into a T aborts the whole
							// conversion.
							throw new ArgumentException(string.Format("Unrecognized entry {0}", trimmedItemValue));
						}
					}
					else
					{
						// We don't want to set this value, it varies
						newItems.Add(new ExpandablePickerItem<T>(item));
					}
				}

				// A new picker is returned, and the template is left as it was.
				picker = new ExpandableItemsPicker<T>(newItems);
			}

			return picker;
		}
		#endregion

		#region Methods

		private static IList<DisplayPropertiesBase> GetPropertiesFromContext(ITypeDescriptorContext context)
		{
			IList<DisplayPropertiesBase> propertyList = new List<DisplayPropertiesBase>();
			// A multi-selection arrives as an array, whose elements are each read as
			// DisplayPropertiesBase; any other kind of instance yields an empty list.
			if (context.Instance is System.Array)
			{
				System.Array items = (System.Array)context.Instance;
				foreach (DisplayPropertiesBase displayProperty in items)
				{
					propertyList.Add(displayProperty);
				}
			}
			else if (context.Instance is DisplayPropertiesBase)
			{
				propertyList.Add((DisplayPropertiesBase)context.Instance);
			}

			return propertyList;
		}

		public static IList<ExpandableItemsPicker<T>> GetPickersFromContext(ITypeDescriptorContext context)
		{
			IList<ExpandableItemsPicker<T>> pickerslist = new List<ExpandableItemsPicker<T>>();

			IList<DisplayPropertiesBase> properties = GetPropertiesFromContext(context);
			foreach (DisplayPropertiesBase displayProperty in properties)
			{
				// Objects whose property value is not a picker of this T are skipped, so the list
				// can be shorter than the selection.
				ExpandableItemsPicker<T> picker = DisplayTypeConverter.GetValueFromContext(displayProperty, context) as ExpandableItemsPicker<T>;

				if (picker != null)
				{
					pickerslist.Add(picker);
				}
			}

			return pickerslist;
		}

		internal static bool GetDefaultItemContext(
			ITypeDescriptorContext context,
			out ITypeDescriptorContext itemContext)
		{
			return GetDefaultItemContext(context, out itemContext, out _);
		}

		internal static bool GetDefaultItemContext(
			ITypeDescriptorContext context,
			out ITypeDescriptorContext itemContext,
			out T defaultItem)
		{
			itemContext = null;
			defaultItem = default(T);

			// With no context there are no properties to read, so the outputs stay null and
			// default.
			if (context == null)
			{
				return false;
			}

			IList<DisplayPropertiesBase> list = GetPropertiesFromContext(context);
			// Only the first selected object is consulted, and its picker must hold at least one
			// item.
			if (list.Count > 0 && DisplayTypeConverter.GetValueFromContext(list[0], context) is ExpandableItemsPicker<T> picker && picker.ExpandableItems.Count() > 0)
			{
				ExpandablePickerItem<T> pickerItem = picker.ExpandableItems.ElementAt(0);
				itemContext = new ExpandableItemContext(picker, pickerItem, context);
				defaultItem = pickerItem.DisplayItem;
			}
			// Success is signaled by whether a context was built.
			return itemContext != null;
		}

		#endregion

		#region Classes
		/// <summary>
		/// Child property for one picker item: the component type is the picker, the name is the
		/// item's DisplayName and the property type is T.
		/// </summary>
		protected class ExpandableItemDescriptor : SimplePropertyDescriptor
		{
			#region Fields

			private readonly string description;
			private readonly ITypeDescriptorContext context;
			#endregion

			#region Constructor

			public ExpandableItemDescriptor(ExpandablePickerItem<T> item, ITypeDescriptorContext context) :
				base(typeof(ExpandableItemsPicker<T>), item.DisplayName, typeof(T))
			{
				description = item.DisplayDescription;
				this.context = context;
			}
			#endregion
	
			#region Overrides

			public override string Description
			{
				get
				{
					return description;
				}
			}

			public override bool IsReadOnly
			{
				get
				{
					// Read-only state follows the parent property, so a read-only picker makes its
					// items read-only too.
					if (context != null)
					{
						return context.PropertyDescriptor.IsReadOnly;
					}

					return base.IsReadOnly;
				}
			}

			public override object GetValue(object component)
			{
				var expandableItems = component as ExpandableItemsPicker<T>;
				foreach (ExpandablePickerItem<T> item in expandableItems.ExpandableItems)
				{
					// Items are matched by display name, so the first item with this name wins;
					// null is returned when none matches.
					if (item.DisplayName == base.DisplayName)
					{
						return item.DisplayItem;
					}
				}
				
				return null;
			}
			
			public override void SetValue(object component, object value)
			{
				ExpandableItemsPicker<T> picker = (component as ExpandableItemsPicker<T>);
				foreach (ExpandablePickerItem<T> item in picker.ExpandableItems)
				{
					if (item.DisplayName == base.DisplayName)
					{
						T displayItem = (T)value;
						// Only a changed value is written; an equal value leaves the picker and
						// owner untouched, and the loop goes on to any later item with the same
						// name.
						if (!item.DisplayItem.Equals(displayItem))
						{
							item.DisplayItem = displayItem;

							if (context != null)
							{
								// Pushes the modified picker back through the parent property so
								// the owning object sees the change.
								context.PropertyDescriptor.SetValue(context.Instance, picker);
							}

							break;
						}
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Context handed to T's converter and editor: Instance is the picker and
		/// PropertyDescriptor is a child descriptor for one item, while container, change
		/// notifications and services are forwarded to the parent context.
		/// </summary>
		internal class ExpandableItemContext : ITypeDescriptorContext
		{
			private readonly ExpandableItemsPicker<T> picker;
			private readonly PropertyDescriptor descriptor;
			private readonly ITypeDescriptorContext context;

			public ExpandableItemContext(ExpandableItemsPicker<T> picker, ExpandablePickerItem<T> item, ITypeDescriptorContext context)
			{
				this.picker = picker;
				this.context = context;
				descriptor = new ExpandableItemDescriptor(item, context);
			}
			
			object ITypeDescriptorContext.Instance
			{
				get { return picker; }
			}
			
			PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
			{
				get { return descriptor; }
			}
			
			IContainer ITypeDescriptorContext.Container
			{
				get { return context.Container; }
			}
			
			void ITypeDescriptorContext.OnComponentChanged()
			{
				context.OnComponentChanged();
			}
			
			bool ITypeDescriptorContext.OnComponentChanging()
			{
				return context.OnComponentChanging();
			}
			
			object IServiceProvider.GetService(Type serviceType)
			{
				return context.GetService(serviceType);
			}
		}
		#endregion
	}
}
