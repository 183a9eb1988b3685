/*
 * Picks a DataTemplate by the type of the item, or of a value read from it through Path and
 * Converter, taking the first mapping whose Type is assignable from that type. Because order
 * decides, a mapping for a base type placed before one for a derived type wins: with mappings
 * [Animal, Dog], a Dog item gets the Animal template. With no match, DefaultTemplate is used, then
 * the base selector.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using LormeNix.Foundation.UI.Helpers;

namespace LormeNix.Foundation.UI
{
	[ContentProperty("Mappings")]
	public sealed class TypedDataTemplateSelector : DataTemplateSelector
	{
		#region Fields

		private ObservableCollection<DataTemplateMapping> _mappings = new ObservableCollection<DataTemplateMapping>();

		#endregion

		#region Properties

		public ObservableCollection<DataTemplateMapping> Mappings
		{
			get { return _mappings; }
		}

		public DataTemplate DefaultTemplate { get; set; }

		public string Path { get; set; }

		public IValueConverter Converter { get; set; }

		public object ConverterParameter { get; set; }

		#endregion

		#region Methods

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// A blank or whitespace Path means the item itself is tested.
			object value = string.IsNullOrWhiteSpace(Path)
				? item
				: BindingHelper.GetValue(item, Path, Converter, ConverterParameter);

			// A value that is itself a Type object is matched as that type rather than as
			// System.Type.
			Type type = value == null ? null : (value as Type ?? value.GetType());

			if (type != null)
			{
				var mapping = _mappings.FirstOrDefault(m => m.Type.IsAssignableFrom(type));
				if (mapping != null)
				{
					return mapping.DataTemplate;
				}
			}

			if (DefaultTemplate != null)
			{
				return DefaultTemplate;
			}

			return base.SelectTemplate(item, container);
		}

		#endregion
	}
}
