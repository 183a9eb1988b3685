/*
 * Ribbon gallery that keeps the selected item's row scrolled into view and lets IsEnabled be
 * driven through a separate property. On a selection change it works out the item's row and the
 * row the panel shows. It then presses the gallery's up or down scroll button through UI
 * automation once per row of difference.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.Controls
{
  public class CommandRibbonGallery : RibbonGallery
  {
    public CommandRibbonGallery ()
    {
    }

    /// <summary>
    /// This defaults to true, and its change callback copies each new value onto IsEnabled.
    /// </summary>
    private static readonly DependencyProperty FixedIsEnabledProperty =
        DependencyProperty.Register ("FixedIsEnabled", typeof (bool), typeof (CommandRibbonGallery),
          new FrameworkPropertyMetadata (true, OnFixedIsEnabledChanged));

    public bool FixedIsEnabled
    {
      get
      {
        return (bool) GetValue (FixedIsEnabledProperty);
      }
      set
      {
        SetValue (FixedIsEnabledProperty, value);
      }
    }

    protected override void OnSelectedItemChanged (object oldSelectedItem, object newSelectedItem)
    {
      base.OnSelectedItemChanged (oldSelectedItem, newSelectedItem);

      var container = ItemContainerGenerator.ContainerFromItem (newSelectedItem);
      if (container != null)
      {
        var panel = VisualTreeHelper.GetParent (container) as RibbonGalleryPanel;
        var index = Items.IndexOf (newSelectedItem);
        // The row is the item index divided by the panel's column count; with 4 columns, item 9 is
        // on row 2.
        var selectedLine = index / (int) panel.GetValue (RibbonGalleryPanel.ColumnCountProperty);
        if (panel.ActualHeight <= 0)
          return;
        // The visible row is the vertical offset divided by the panel height, truncated, so an
        // offset of 80 on a 40-high panel gives row 2.
        var selectedValue = (int) ((double) panel.GetValue (RibbonGalleryPanel.VerticalOffsetProperty) / panel.ActualHeight);
        var moveSelectedValue = selectedLine - selectedValue;
        if (moveSelectedValue != 0)
        {
          // The first RepeatButton found among the descendants is used to scroll up, and the
          // second to scroll down.
          var expandButtons = VisualTreeHelperExtended.GetAllDescendants (this, typeof (RepeatButton));
          if (moveSelectedValue < 0)
          {
            // An automation peer supplies the Invoke pattern, which clicks the button in code; a
            // difference of -2 presses it twice.
            var button = new RepeatButtonAutomationPeer (expandButtons [0] as RepeatButton);
            if (button.IsEnabled ())
            {
              var buttonInvoke = button.GetPattern (PatternInterface.Invoke) as System.Windows.Automation.Provider.IInvokeProvider;
              for (int i = 0; i < -moveSelectedValue; i++)
              {
                buttonInvoke.Invoke ();
              }
            }
          }
          else if (moveSelectedValue > 0)
          {
            var button = new RepeatButtonAutomationPeer (expandButtons [1] as RepeatButton);
            if (button.IsEnabled ())
            {
              var buttonInvoke = button.GetPattern (PatternInterface.Invoke) as System.Windows.Automation.Provider.IInvokeProvider;
              for (int i = 0; i < moveSelectedValue; i++)
              {
                buttonInvoke.Invoke ();
              }
            }
          }
        }
      }
    }

    private static void OnFixedIsEnabledChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var thisControl = d as CommandRibbonGallery;
      if (thisControl != null)
      {
        var newValue = (bool) e.NewValue;
        // IsEnabled is written only when it differs from the new value.
        if (newValue != thisControl.IsEnabled)
          thisControl.IsEnabled = newValue;
      }
    }
  }
}
