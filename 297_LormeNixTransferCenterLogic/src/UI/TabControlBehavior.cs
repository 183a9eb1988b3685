using System;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.TransferCenter.Logic.UI
{
	/// <summary>
	/// Behavior for enhancing a TabControl.
	/// </summary>
	static class TabControlBehavior
	{
		/// <summary>
		/// Return value for NewTabClicked.  Should never be used directly.
		/// </summary>
		public static EventHandler GetNewTabClicked(DependencyObject obj)
		{
			// Holds the handler that a tab control's new-tab action calls; it is null until set.
			return (EventHandler)obj.GetValue(NewTabClickedProperty);
		}

		/// <summary>
		/// Set value for NewTabClicked.  Set this to the method that creates a new tab on the tab control.
		/// </summary>
		public static void SetNewTabClicked(DependencyObject obj, EventHandler value)
		{
			obj.SetValue(NewTabClickedProperty, value);
		}

		/// <summary>
		/// Return value for CloseTabCommand.  Should never be used directly.
		/// </summary>
		public static ICommand GetCloseTabCommand(DependencyObject obj)
		{
			// Holds the command used to close a tab; it is null when not set on the element.
			return (ICommand)obj.GetValue(CloseTabCommandProperty);
		}

		/// <summary>
		/// Set value for CloseTabCommand.  Set this to the command that closes a tab.
		/// </summary>
		public static void SetCloseTabCommand(DependencyObject obj, ICommand value)
		{
			obj.SetValue(CloseTabCommandProperty, value);
		}

		/// <summary>
		/// Attached properties default to null, so a tab control without them gets no new-tab
		/// handler and no close command.
		/// </summary>
		public static readonly DependencyProperty NewTabClickedProperty = DependencyProperty.RegisterAttached("NewTabClicked", typeof(EventHandler), typeof(TabControlBehavior), new UIPropertyMetadata(null));
		public static readonly DependencyProperty CloseTabCommandProperty = DependencyProperty.RegisterAttached("CloseTabCommand", typeof(ICommand), typeof(TabControlBehavior), new UIPropertyMetadata(null));
	}
}
