/*
 * Dock site that runs a bindable command whenever a docking window is activated. It also offers a
 * static drag-over helper that limits which dock guides appear.
 */
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Docking;

namespace LormeNix.Reporting.Controls
{
  public class CommandDockSite : DockSite
  {
    public ICommand WindowActivatedCommand
    {
      get
      {
        return (ICommand) GetValue (WindowActivatedCommandProperty);
      }
      set
      {
        SetValue (WindowActivatedCommandProperty, value);
      }
    }
      
    public object WindowActivatedCommandParameter
    {
      get
      {
        return GetValue (WindowActivatedCommandParameterProperty);
      }
      set
      {
        SetValue (WindowActivatedCommandParameterProperty, value);
      }
    }

    public static readonly DependencyProperty WindowActivatedCommandProperty =
      DependencyProperty.Register ("WindowActivatedCommand", typeof (ICommand), typeof (CommandDockSite));

    public static readonly DependencyProperty WindowActivatedCommandParameterProperty =
      DependencyProperty.Register ("WindowActivatedCommandParameter", typeof (object), typeof (CommandDockSite));

    /// <summary>
    /// Every guide except the center one is allowed. The center is added back only when the
    /// target's runtime type has the simple name ToolWindowContainer, so a type with another name
    /// does not qualify.
    /// </summary>
    public static void ProcessDockSiteWindowsDragOver (DockingWindowsDragOverEventArgs e)
    {
      e.AllowedDockGuideKinds = DockGuideKinds.All & ~DockGuideKinds.DockableCenter;

      if (e.Target.GetType ().Name == "ToolWindowContainer")
        e.AllowedDockGuideKinds |= DockGuideKinds.DockableCenter;

      e.Handled = true;
    }

    protected override void OnWindowActivated (DockingWindowEventArgs e)
    {
      base.OnWindowActivated (e);

      // An explicit parameter wins; otherwise the activated window's Name is used, or null if
      // there is no window. The command runs only if CanExecute accepts that value.
      var parameter = WindowActivatedCommandParameter ?? e.Window?.Name;
      var command = WindowActivatedCommand;
      if (command != null && command.CanExecute (parameter))
        command.Execute (parameter);
    }
  }
}
