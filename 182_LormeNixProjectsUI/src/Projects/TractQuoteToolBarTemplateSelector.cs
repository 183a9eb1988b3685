/*
 * Chooses a toolbar DataTemplate for a tool item by mapping the item's Name to a resource key,
 * then finding that resource from the container element. A name with no mapping yields null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Projects;

public class TractQuoteToolBarTemplateSelector : DataTemplateSelector
{

	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		DataTemplate selectedTemplate = null;
		if (_toolBars.TryGetValue((item as ToolItemViewModel)?.Name, out string toolBar))
		{
			selectedTemplate = (DataTemplate)((FrameworkElement)container).FindResource(toolBar);
		}

		return selectedTemplate;
	}

	/// <summary>
	/// Two different item names map to the same pricing details template, so either name selects
	/// it.
	/// </summary>
	private Dictionary<string, string> _toolBars = new()
	{
		{ "_priceSettingsToolItem", "_priceSettingsTemplate" },
		{ "_pricingDetailsToolItem", "_pricingDetailsTemplate" },
		{ "_priceDetailsToolItem", "_pricingDetailsTemplate" },
		{ "_attachmentsToolItem", "_attachmentsTemplate" },
		{ "_notesToolItem", "_notesTemplate" },
		{ "_optionsToolItem", "_optionsTemplate" }
	};
}
