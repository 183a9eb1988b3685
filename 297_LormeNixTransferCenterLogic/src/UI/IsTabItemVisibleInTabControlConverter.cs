/*
 * Multi-value converter that tells whether tab items lie far enough inside their scroll viewer.
 * values[0] is one item or a sequence of items, and values[1] is the TabControl. For a single item
 * it returns a bool. For a sequence it returns the list of items whose result equals
 * ReturnValueIfVisible. Any other input gives UnsetValue.
 */
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.TransferCenter.Logic.UI {
  internal sealed class IsTabItemVisibleInTabControlConverter : OneWayToTargetMultiValueConverter {
    /// <summary>
    /// When this is false, the converter reports or collects the items that are hidden instead of
    /// the ones that are shown.
    /// </summary>
    private bool _returnValueIfVisible = true;
    public bool ReturnValueIfVisible {
      get { return _returnValueIfVisible; }
      set { _returnValueIfVisible = value; }
    }
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
      if(values != null && values.Length == 2) {
        var tabControl = values[1] as TabControl;
        if (tabControl != null) {
          var containerRect = new Rect();
          FrameworkElement container = null;

          if(values[0] is IEnumerable) {
            var list = new List<object>();
            foreach(object item in (IEnumerable)values[0]) {
              // The first visible item finds the scroll viewer and its size, and every later item
              // in the same call reuses them.
              if(IsUserVisible(item, tabControl, ref container, ref containerRect) == _returnValueIfVisible) {
                list.Add(item);
              }
            }
            return list;
          }
          return IsUserVisible(values[0], tabControl, ref container, ref containerRect) == _returnValueIfVisible;
        }
      }
      return DependencyProperty.UnsetValue;
    }
    private bool IsUserVisible(object item, TabControl tabControl, ref FrameworkElement container, ref Rect containerRect) {
      var ti = tabControl.ItemContainerGenerator.ContainerFromItem(item) as TabItem;

      if(ti != null && ti.IsVisible) {
        if(container == null) {
          container = UIHelper.FindVisualParent<ScrollViewer>(ti);
          containerRect = new Rect(0, 0, container.ActualWidth, container.ActualHeight);
        }
        var bounds = ti.TransformToAncestor(container).TransformBounds(new Rect(0, 0, ti.ActualWidth, ti.ActualHeight));
        // An item counts as hidden when its right edge is less than 60 units past the viewport's
        // left edge, or its left edge is less than 30 units before the viewport's right edge. For
        // example, a viewport 400 wide with the item's Left at 380 gives 20, which is below 30.
        if(bounds.Right - containerRect.Left < 60) {
          return false;
        }
        if(containerRect.Right - bounds.Left < 30) {
          return false;
        }
        return true;
      }
      return false;
    }
  }
}
