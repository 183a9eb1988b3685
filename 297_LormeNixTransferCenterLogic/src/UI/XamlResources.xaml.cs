/*
 * Code-behind handlers for a shared resource dictionary that adds tab and menu behaviour.
 * RecalculateZIndex layers tab items, the new-tab handler raises a callback stored on the
 * TabControl, and the two menu handlers refresh a menu's item list and select the tab picked from
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Utilities.UI;

namespace LormeNix.TransferCenter.Logic.UI
{
  internal sealed partial class XamlResources : ResourceDictionary
  {
    public XamlResources()
    {
      InitializeComponent();
    }

    private void RecalculateZIndex(object sender, RoutedEventArgs e)
    {
      var item = e.OriginalSource as TabItem;
      if (item != null)
      {
        var parent = ItemsControl.ItemsControlFromItemContainer(item) as TabControl;
        if (parent != null)
        {
          int i = parent.ItemContainerGenerator.IndexFromContainer(item);
          // The selected tab gets 100000000 and so draws on top. An unselected tab at index 3 gets
          // -3, so earlier tabs draw above later ones.
          item.SetValue(Panel.ZIndexProperty, item.IsSelected ? 100000000 : -i);
        }
      }
    }

    private void NewTabPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      var item = sender as TabItem;
      if (item == null) return;
      // Walks the visual tree up to the owning TabControl and reads the handler attached through
      // TabControlBehavior.NewTabClickedProperty; nothing happens when no handler is set.
      var parent = UIHelper.FindVisualParent<TabControl>(item);
      if (parent == null) return;
      var clickNewTab = (EventHandler) parent.GetValue(TabControlBehavior.NewTabClickedProperty);
      if (clickNewTab != null)
        clickNewTab(parent, new EventArgs());
    }

    private void MenuItemMouseEnter(object sender, MouseEventArgs e)
    {
      var item = sender as MenuItem;
      if (item == null) return;

      // update target only of the multibinding associated with the ItemsSource
      BindingOperations.GetMultiBindingExpression(item, ItemsControl.ItemsSourceProperty).UpdateTarget();
    }

    private void MenuItemClicked(object sender, RoutedEventArgs e)
    {
      var item = sender as MenuItem;
      if (item == null) return;
      // The parent menu item's Tag holds the TabControl. SetCurrentValue selects the clicked
      // item's DataContext without replacing a binding on SelectedItem.
      var parent = ItemsControl.ItemsControlFromItemContainer(item) as MenuItem;
      if (parent == null) return;
      (parent.Tag as TabControl).SetCurrentValue(Selector.SelectedItemProperty, item.DataContext);
    }
  }
}
