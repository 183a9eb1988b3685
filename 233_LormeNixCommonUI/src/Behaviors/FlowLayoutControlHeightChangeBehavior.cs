/*
 * Grows a FlowLayoutControl's Height by the height of its horizontal scroll bar while that bar is
 * visible, and returns it to the recorded base height when the bar hides. The base height and the
 * search for the first horizontal ScrollBar among the control's visual children both run once the
 * control is loaded. If the control is not yet loaded when the behavior attaches, a one-shot
 * Loaded handler does this.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.LayoutControl;

namespace LormeNix.Common.UI.Behaviors
{
  public class FlowLayoutControlHeightChangeBehavior : Behavior<FlowLayoutControl>
  {
    private ScrollBar _horizontalScrollBar;
    private double _originalControlHeight;

    protected override void OnAttached()
    {
      base.OnAttached();

      if (!AssociatedObject.IsLoaded)
      {
        AssociatedObject.Loaded += AssociatedObject_Loaded;
      }
      else
      {
        _originalControlHeight = AssociatedObject.Height;
        SubscribeToScrollBarIsVisibleChanged();
      }
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();

      AssociatedObject.Loaded -= AssociatedObject_Loaded;
      UnSubscribeFromScrollBarIsVisibleChanged();
    }

    private void AssociatedObject_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      if (sender is FlowLayoutControl flowLayoutControlAssociatedObject)
      {
        _originalControlHeight = flowLayoutControlAssociatedObject.Height;
      }

      SubscribeToScrollBarIsVisibleChanged();
      // Applies the height once right away, because the bar may already be visible at load and
      // then no change event fires. The empty event args are never read.
      HorizontalScrollBar_IsVisibleChanged(sender, new DependencyPropertyChangedEventArgs());
      AssociatedObject.Loaded -= AssociatedObject_Loaded;
    }

    private void SubscribeToScrollBarIsVisibleChanged()
    {
      _horizontalScrollBar = LayoutTreeHelper.GetVisualChildren(AssociatedObject)
        .OfType<ScrollBar>()
        .Where(sb => sb.Orientation == Orientation.Horizontal)
        .FirstOrDefault();

      if (_horizontalScrollBar != null)
      {
        _horizontalScrollBar.IsVisibleChanged += HorizontalScrollBar_IsVisibleChanged;
      }
    }

    private void UnSubscribeFromScrollBarIsVisibleChanged()
    {
      if (_horizontalScrollBar != null)
      {
        _horizontalScrollBar.IsVisibleChanged -= HorizontalScrollBar_IsVisibleChanged;
      }
    }

    private void HorizontalScrollBar_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
      if (_horizontalScrollBar != null)
      {
        // Example: a base Height of 200 and a visible bar 17 high give 217, and hiding the bar
        // gives 200 again. An unset Height is NaN, so the result is NaN too.
        AssociatedObject.Height = _originalControlHeight + (_horizontalScrollBar.IsVisible ? _horizontalScrollBar.Height : 0);
      }
    }
  }
}
