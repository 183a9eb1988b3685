/*
 * Popup gallery that forwards mouse double-clicks and selection changes to bindable commands. A
 * double-click runs its command only when it lands on an item container and something is selected.
 * It passes the explicit parameter if one is set, or else the selected item. Releasing the right
 * button over an item first selects the active item, which in turn runs the selection command with
 * that item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Reporting.Controls
{
  public class CommandPopupGallery : PopupGallery
  {
    public static readonly DependencyProperty MouseDoubleClickCommandProperty =
      DependencyProperty.Register ("MouseDoubleClickCommand", typeof (ICommand), typeof (CommandPopupGallery));

    public static readonly DependencyProperty MouseDoubleClickCommandParameterProperty =
      DependencyProperty.Register ("MouseDoubleClickCommandParameter", typeof (object), typeof (CommandPopupGallery));

    public static readonly DependencyProperty SelectedItemChangedCommandProperty =
      DependencyProperty.Register ("SelectedItemChangedCommand", typeof (ICommand), typeof (CommandPopupGallery));


    public CommandPopupGallery ()
    {
    }

    public ICommand MouseDoubleClickCommand
    {
      get
      {
        return (ICommand) GetValue (MouseDoubleClickCommandProperty);
      }
      set
      {
        SetValue (MouseDoubleClickCommandProperty, value);
      }
    }

    public object MouseDoubleClickCommandParameter
    {
      get
      {
        return GetValue (MouseDoubleClickCommandParameterProperty);
      }
      set
      {
        SetValue (MouseDoubleClickCommandParameterProperty, value);
      }
    }

    public ICommand SelectedItemChangedCommand
    {
      get
      {
        return (ICommand) GetValue (SelectedItemChangedCommandProperty);
      }
      set
      {
        SetValue (SelectedItemChangedCommandProperty, value);
      }
    }

    protected override void OnMouseDoubleClick (MouseButtonEventArgs e)
    {
      base.OnMouseDoubleClick (e);
      
      if (MouseDoubleClickCommand == null)
        return;

      var clickedOn = e.OriginalSource as DependencyObject;
      if (SelectedItem == null || clickedOn == null)
        return;
      
      // ContainerFromElement finds the item container that holds the clicked element. A click
      // outside any item yields null or UnsetValue and is ignored.
      var item = ContainerFromElement (clickedOn);
      if (item == null || item == DependencyProperty.UnsetValue)
        return;

      // The command is executed here without a CanExecute check.
      if (MouseDoubleClickCommandParameter != null)
        MouseDoubleClickCommand.Execute (MouseDoubleClickCommandParameter);
      else
        MouseDoubleClickCommand.Execute (SelectedItem);
    }

    protected override void OnMouseRightButtonUp (MouseButtonEventArgs e)
    {
      var clickedOn = e.OriginalSource as DependencyObject;
      var item = ContainerFromElement (clickedOn);
      if (item == null || item == DependencyProperty.UnsetValue)
        return;

      // Selection is set before the base handler runs, so the selection command has already run
      // with this item when base handling proceeds.
      SelectedItem = ActiveItem;

      base.OnMouseRightButtonUp (e);
    }

    protected override void OnSelectedItemChanged (object oldSelectedItem, object newSelectedItem)
    {
      base.OnSelectedItemChanged (oldSelectedItem, newSelectedItem);

      // This runs on every selection change, including a change to null, and passes the new item.
      if (SelectedItemChangedCommand != null)
        SelectedItemChangedCommand.Execute (newSelectedItem);
    }
  }
}
