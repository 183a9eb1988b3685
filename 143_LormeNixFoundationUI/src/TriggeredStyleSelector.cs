/*
 * Chooses a style by testing each StyleTrigger in order against a value read from the item, and
 * returns the first trigger's Style whose value matches. String trigger values from XAML are
 * converted to the item value's runtime type before comparison, so "5" can match an int 5 and
 * "Open" can match an enum member named Open.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using LormeNix.Foundation.UI.Helpers;

namespace LormeNix.Foundation.UI
{
	[ContentProperty("Triggers")]
	public sealed class TriggeredStyleSelector : StyleSelector
	{
		#region Fields

		private readonly ObservableCollection<StyleTrigger> _triggers = new ObservableCollection<StyleTrigger>();

		#endregion

		#region Properties

		#region Triggers

		public ObservableCollection<StyleTrigger> Triggers
		{
			get { return _triggers; }
		}

		#endregion

		#endregion

		#region Methods
		#region AreEqual

		private bool AreEqual(object value, object checkValue)
		{
			if (value == null)
			{
				// Null equals only null.
				return (checkValue == null);
			}
			
			if (checkValue != null)
			{
				if (checkValue is string)
				{
					// Strings are parsed or converted to value's type; Enum.Parse and
					// Convert.ChangeType throw on text they cannot convert, and that exception
					// leaves SelectStyle.
					checkValue = value is Enum
						? Enum.Parse(value.GetType(), (string)checkValue)
						: Convert.ChangeType(checkValue, value.GetType());
				}
				
				return Equals(value, checkValue);
			}
			
			return false;
		}
		#endregion

		public override Style SelectStyle(object item, DependencyObject container)
		{
			foreach (var trigger in _triggers)
			{
				//item is the passed in object. Could be application specific
				object value = BindingHelper.GetValue(item, trigger.Binding.Path.Path, trigger.Binding.Converter, trigger.Binding.ConverterParameter);
                
				if (AreEqual(value, trigger.Value))
				{
					return trigger.Style;
				}
			}

			// No trigger matched, so the base StyleSelector decides, which returns null by
			// default.
			return base.SelectStyle(item, container);
		}
		#endregion
	}
}
