/*
 * Holds one entry for TriggeredStyleSelector: the Style to return when the value read through
 * Binding equals Value. DependsOn on Value asks XAML processing to handle Binding first, and the
 * Localizability attributes keep all three properties out of localization.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Foundation.UI
{
	public sealed class StyleTrigger
	{
		private Binding _binding;
		private object _value;
		private Style _style;

		[Localizability(LocalizationCategory.None, Readability = Readability.Unreadable)]
		public Binding Binding
		{
			get { return _binding; }
			set { _binding = value; }
		}
		
		[Localizability(LocalizationCategory.None, Readability = Readability.Unreadable), DependsOn("Binding")]
		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}
		
		[Localizability(LocalizationCategory.None, Readability = Readability.Unreadable)]
		public Style Style
		{
			get { return _style; }
			set { _style = value; }
		}
	}
}
