/*
 * Keeps cloned copies of this menu working by giving each one the same data as the menu it was
 * cloned from. A class-wide handler receives the clone service's CloneCreated event, copies the
 * template menu's DataContext to the clone, and rebuilds the template's ItemsSource binding on the
 * clone. The rebuilt binding uses the same path, mode and update trigger, with the template's
 * DataContext as its explicit source, so the clone lists the same items.
 */
using System.Windows;
using System.Windows.Data;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.UI;

namespace LormeNix.Reporting.View.Designer
{
	internal class SwitchWindowsMenu : Menu
	{
		#region Static Constructor
		static SwitchWindowsMenu()
		{
			EventManager.RegisterClassHandler(typeof(SwitchWindowsMenu), CloneService.CloneCreatedEvent, new System.EventHandler<DependencyObjectItemRoutedEventArgs>(OnCloneCreatedEvent));
		}
		#endregion

		#region Api
		private static void OnCloneCreatedEvent(object sender, DependencyObjectItemRoutedEventArgs e)
		{
			SwitchWindowsMenu templateItem = e.OriginalSource as SwitchWindowsMenu;
			// The handler acts only when the event's original source is a SwitchWindowsMenu, and
			// it treats e.Item as the clone to configure.
			if (templateItem != null)
			{
				SwitchWindowsMenu container = e.Item as SwitchWindowsMenu;
				container.DataContext = templateItem.DataContext;

				// This reads the binding that fills the template's ItemsSource, so the template is
				// expected to have that property set through a binding with a path.
				BindingExpression sourceBindingExpression = templateItem.GetBindingExpression(System.Windows.Controls.ItemsControl.ItemsSourceProperty);
				Binding destinationBinding = new Binding(sourceBindingExpression.ParentBinding.Path.Path);
				destinationBinding.Source = templateItem.DataContext;
				destinationBinding.Mode = sourceBindingExpression.ParentBinding.Mode;
				destinationBinding.UpdateSourceTrigger = sourceBindingExpression.ParentBinding.UpdateSourceTrigger;
				container.SetBinding(System.Windows.Controls.ItemsControl.ItemsSourceProperty, destinationBinding);
			}
		}
		#endregion
	}
}
