/*
 * Chooses the WPF data template for each trigger item by testing its runtime type against a fixed
 * list and fetching the matching keyed resource from the container's resource scope; items of no
 * listed type, or a container that is not a FrameworkElement, get null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.FacilityConfig
{
	internal class TriggerDataTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(Object item, DependencyObject container)
		{
			DataTemplate template = null;
			FrameworkElement frameworkElement = container as FrameworkElement;

			if (frameworkElement != null)
			{
				// The first matching type wins, so any subtype must be tested before its base
				// type.
				if (item is DisplayTrackingPointTrigger)
				{
					// FindResource searches up the element tree to application resources and
					// throws if the key is absent.
					template = (DataTemplate)frameworkElement.FindResource("TrackingPointTriggerTemplate");
				}
				else if (item is DisplayOTStatusTrigger)
				{
					template = (DataTemplate)frameworkElement.FindResource("OrderTransactionStatusTriggerTemplate");
				}
				else if (item is DisplaySchedulingUnitsTrigger)
				{
					template = (DataTemplate)frameworkElement.FindResource("SchedulingUnitStatusTriggerTemplate");
				}
				else if (item is DisplayGroupTypeTrigger)
				{
					template = (DataTemplate)frameworkElement.FindResource("GroupTypeTriggerTemplate");
				}
				else if (item is DisplayStructureCategoryTrigger)
				{
					template = (DataTemplate)frameworkElement.FindResource("StructureCategoryTriggerTemplate");
				}
				else if (item is DisplayDataTrigger)
				{
					template = (DataTemplate)frameworkElement.FindResource("DataTriggerTemplate");
				}
				else if (item is DisplayAuditTrigger)
				{
					template = (DataTemplate)frameworkElement.FindResource("AuditTriggerTemplate");
				}
			}

			return template;
		}
	}
}
