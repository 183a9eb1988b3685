using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Markup;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// Converter to handle switching a ObservableCollection of ApplicationSelectionListItems to an
	/// IList and back (as expected by framework). Allows selected items to be bound direction for
	/// selectedItems property of WPF controls.
	/// </summary>
	public class SelectedItemsConverter : MarkupExtension, IValueConverter
	{

		/// <summary>
		/// This extension is designed for in-line use only.
		/// </summary>
		/// <param name="serviceProvider">An instance of <see cref="IServiceProvider"/> that can be used to retrieve objects.</param>
		/// <returns>An instance of this extension.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Returning itself lets XAML use the converter inline without declaring a resource, so
			// each inline use gets its own instance.
			return this;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				// The value must implement IEnumerable<object>, or the cast throws. The result is
				// a new list, so changes made to it do not reach the source collection.
				return new List<object>((IEnumerable<object>)value);
			}

			return null;
		}

		/// <summary>
		/// Converts a value. 
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			List<ApplicationSelectionListItem> newValues = new List<ApplicationSelectionListItem>();
			// The value must be a List<object>, as Convert produces, and every element must be an
			// ApplicationSelectionListItem. A null value gives an empty list, not null.
			List<object> items = (List<object>)value;
			if (items != null)
			{
				foreach(object obj in items)
				{
					newValues.Add((ApplicationSelectionListItem)obj);
				}
			}
			return newValues;
		}

	}

}
