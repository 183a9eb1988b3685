using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Behaviors
{
	/// <summary>
	/// Runs a command when a control is double-clicked, with the parameter set beside it (read at the click, so a
	/// bound collection such as a grid's selected items gives the rows selected then). Setting the command to null
	/// stops it.
	/// </summary>
	public static class DoubleClickBehavior
	{
		public static readonly DependencyProperty DoubleClickCommandProperty =
			DependencyProperty.RegisterAttached("DoubleClickCommand", typeof(ICommand), typeof(DoubleClickBehavior), new PropertyMetadata(null, OnDoubleClickCommandChanged));

		public static readonly DependencyProperty DoubleClickCommandParameterProperty =
			DependencyProperty.RegisterAttached("DoubleClickCommandParameter", typeof(object), typeof(DoubleClickBehavior), new PropertyMetadata(null));

		public static ICommand GetDoubleClickCommand(DependencyObject element) => (ICommand)element.GetValue(DoubleClickCommandProperty);

		public static void SetDoubleClickCommand(DependencyObject element, ICommand value) => element.SetValue(DoubleClickCommandProperty, value);

		public static object GetDoubleClickCommandParameter(DependencyObject element) => element.GetValue(DoubleClickCommandParameterProperty);

		public static void SetDoubleClickCommandParameter(DependencyObject element, object value) => element.SetValue(DoubleClickCommandParameterProperty, value);

		private static void OnDoubleClickCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is Control control)
			{
				control.MouseDoubleClick -= OnMouseDoubleClick;
				if (e.NewValue != null)
				{
					control.MouseDoubleClick += OnMouseDoubleClick;
				}
			}
		}

		private static void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var element = (DependencyObject)sender;
			var command = GetDoubleClickCommand(element);
			var parameter = GetDoubleClickCommandParameter(element);
			if (command != null && command.CanExecute(parameter))
			{
				command.Execute(parameter);
			}
		}
	}
}
