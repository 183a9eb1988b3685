/*
 * Chooses how each reference item is shown by its selection list item type. ID characters and text
 * values each get a dedicated template and other types get a generic example template. Templates
 * are looked up by key from the resources reachable from the container.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

using ApplicationSelectionListItemType = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;

namespace LormeNix.Admin.UI.Dialogs.Numbering
{
	public class ReferenceItemTemplateSelector : System.Windows.Controls.DataTemplateSelector
	{
		public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
		{
			SelectedReferenceItem selectedReferenceItem = item as SelectedReferenceItem;
			System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;

			if (selectedReferenceItem != null)
			{
				// Only the ID character and the entered text value get their own templates; every other
				// reference item type falls through to the generic example template.
				if (selectedReferenceItem.ReferenceItem.Name.ApplicationSelectionListItemType == ApplicationSelectionListItemType.IdCharacter)
				{
					// FindResource searches up the element tree and throws if no resource has this
					// key.
					return element.FindResource("_exampleIdCharDataTemplate") as System.Windows.DataTemplate;
				}
				else if (selectedReferenceItem.ReferenceItem.Name.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TextValue)
				{
					return element.FindResource("_exampleEditingDataTemplate") as System.Windows.DataTemplate;
				}
				return element.FindResource("_exampleDataTemplate") as System.Windows.DataTemplate;
			}

			// Items that are not SelectedReferenceItem fall back to the base selector's template
			// choice.
			return base.SelectTemplate(item, container);
		}
	}
}
