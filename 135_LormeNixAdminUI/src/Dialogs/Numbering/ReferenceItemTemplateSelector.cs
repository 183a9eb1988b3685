using LormeNix.Administration.BusinessEntities.SystemConfiguration;

using MTAdmin = LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Admin.UI.Dialogs.Numbering
{
	/// <summary>
	/// Picks the example template for a selected reference item by its
	/// ApplicationSelectionListItemType.
	/// </summary>
	public class ReferenceItemTemplateSelector : System.Windows.Controls.DataTemplateSelector
	{
		public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
		{
			SelectedReferenceItem selectedReferenceItem = item as SelectedReferenceItem;
			System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;

			if (selectedReferenceItem != null)
			{
				// Only Numbering_IDChar and Numbering_Edit get their own templates; every other
				// reference item type falls through to the generic example template.
				if (selectedReferenceItem.ReferenceItem.Name.ApplicationSelectionListItemType == MTAdmin.ApplicationSelectionListItemType.Numbering_IDChar)
				{
					// FindResource walks up from the container and throws if no resource with this
					// key is found, so the key must exist in an enclosing resource dictionary.
					return element.FindResource("_exampleIdCharDataTemplate") as System.Windows.DataTemplate;
				}
				else if (selectedReferenceItem.ReferenceItem.Name.ApplicationSelectionListItemType == MTAdmin.ApplicationSelectionListItemType.Numbering_Edit)
				{
					return element.FindResource("_exampleEditingDataTemplate") as System.Windows.DataTemplate;
				}
				return element.FindResource("_exampleDataTemplate") as System.Windows.DataTemplate;
			}

			// Items that are not SelectedReferenceItem get the base selector's result rather than
			// one of the example templates.
			return base.SelectTemplate(item, container);
		}
	}
}
