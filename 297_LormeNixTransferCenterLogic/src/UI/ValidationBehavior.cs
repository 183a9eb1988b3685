using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.TransferCenter.Logic.UI
{
	/// <summary>
	/// Attached properties used by TransferCenter for validation reporting
	/// </summary>
	static class ValidationBehavior
	{
		/// <summary>
		/// Rerturn value for the Label.  Never read this value directly.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(ValidationBehavior));

		/// <summary>
		/// Return value for LabelDictionary.  Never read this value directly.
		/// </summary>
		public static readonly DependencyProperty LabelDictionaryProperty = DependencyProperty.RegisterAttached("LabelDictionary", typeof(HybridDictionary), typeof(ValidationBehavior));

		/// <summary>
		/// Return value for the Label.
		/// </summary>
		public static string GetLabel(DependencyObject obj)
		{
			return (string)obj.GetValue(LabelProperty);
		}

		/// <summary>
		/// Set value for Label.
		/// </summary>
		public static void SetLabel(DependencyObject obj, string value)
		{
			obj.SetValue(LabelProperty, value);
		}

		/// <summary>
		/// Return value for LabelDictionary.
		/// </summary>
		public static HybridDictionary GetLabelDictionary(DependencyObject obj)
		{
			return (HybridDictionary)obj.GetValue(LabelDictionaryProperty);
		}

		/// <summary>
		/// Set value for LabelDictionary.
		/// </summary>
		public static void SetLabelDictionary(DependencyObject obj, HybridDictionary value)
		{
			obj.SetValue(LabelDictionaryProperty, value);
		}

		/// <summary>
		/// Finds a label based on a BindingExpression.  Empty string is returned if not found.
		/// This should always be non-null though, because users should set the Label or LabelDictionary
		/// properties.
		/// </summary>
		public static string GetValidationLabel(BindingExpression bindingExpression)
		{
			// The single Label takes priority; the dictionary is only consulted when Label is
			// unset.
			var value = GetLabel(bindingExpression.Target);
			if (value == null)
			{
				var dictionary = GetLabelDictionary(bindingExpression.Target);
				if (dictionary != null)
				{
					// The dictionary is keyed by the bound target property's name, so one control
					// can label each of its bound properties separately.
					value = (string)dictionary[bindingExpression.TargetProperty.Name];
				}
			}
			// Returns empty rather than null, so callers can build messages without a null check.
			return value ?? string.Empty;
		}
	}
}
