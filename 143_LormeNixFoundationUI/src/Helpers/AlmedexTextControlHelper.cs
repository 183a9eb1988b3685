namespace LormeNix.Foundation.UI.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Input;
	using LormeNix.Foundation.UI.Interfaces;

	/// <summary>
	/// Contains helper functions for creating AlmedexTextControls
	/// </summary>
	public static class AlmedexTextControlHelper
	{
		//// *************************************************************************
		/// <summary>
		/// Updates the control's binding target (the view model's value) of the specified dependency property
		/// when the control loses focus.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="KeyboardFocusChangedEventArgs" /> instance containing the event data.</param>
		public static void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// The source is pushed only when focus moves to a different focus scope, for example
			// into a menu or toolbar. Moves within the same scope are left to OnLostFocus.
			if (sender is IAlmedexTextControl control && sender is FrameworkElement sourceElement && e.OldFocus != null && e.NewFocus != null && !FocusManager.GetFocusScope(e.OldFocus as DependencyObject).Equals(FocusManager.GetFocusScope(e.NewFocus as DependencyObject)))
			{
				Console.Write("{0}: OnLostKeyboardFocus: Focus Scope has changed.\n", sourceElement.Name);

				if (control.HasTextValueChanged)
				{
					System.Windows.Data.BindingExpressionBase bExpression = System.Windows.Data.BindingOperations.GetBindingExpressionBase(sourceElement, control.BindingProperty);

					bExpression?.UpdateSource();

					Console.Write("{0}: OnLostKeyboardFocus: Focus Scope has changed and Text has changed.  Execute LostFocus Command.\n", sourceElement.Name);
					// The command runs after UpdateSource, so it sees the view model value already
					// updated.
					control.ExecuteLostFocusCommand();
				}
			}
		}

		public static void OnGotFocus(object sender, RoutedEventArgs e)
		{
			IAlmedexTextControl control = sender as IAlmedexTextControl;
			FrameworkElement sourceElement = sender as FrameworkElement;

			// The cast results are not null-checked. Sender must implement IAlmedexTextControl and
			// derive from FrameworkElement, otherwise this throws.
			if (!control.IsMouseDown)
			{
				Console.Write("{0}: OnGotFocus: SelectAll\n", sourceElement.Name);
				// Skipping SelectAll while the mouse is down leaves the caret where the user
				// clicked instead of selecting everything.
				control.SelectAll();
			}

			// This snapshot of bound values is the baseline that HasTextValueChanged presumably
			// compares NewBindingValues against on lost focus.
			control.OldBindingValues = GetValueOfDataBinding(sourceElement, control.BindingProperty);
		}

		// ****************************************
		/// <summary>
		/// Updates the control's binding target (the view model's value) of the specified dependency property
		/// when the control's text has changed and has lost focus.  When the text changes, the LostFocus
		/// Command is executed if specified.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		public static void OnLostFocus(object sender, RoutedEventArgs e)
		{
			IAlmedexTextControl control = sender as IAlmedexTextControl;
			FrameworkElement sourceElement = sender as FrameworkElement;

			control.NewBindingValues = GetValueOfDataBinding(sourceElement, control.BindingProperty);

			// If there is no binding, GetValueOfDataBinding returns null. In that case nothing
			// runs, not even DeselectAll.
			if (control.NewBindingValues == null || !control.NewBindingValues.Any())
			{
				Console.Write("{0}: OnLostFocus: new text value is null.  Nothing to do.\n", sourceElement.Name);
				return;
			}

			// if the text changed, execute lost focus command.  Otherwise, update the binding for the case of binding multiple controls to
			// the same item (i.e. as in the modify dormer window).
			if (control.HasTextValueChanged)
			{
				Console.Write("{0}: OnLostFocus: Text has changed (old=~{1}~  new=~{2}~).  Execute LostFocus Command.\n", sourceElement.Name, control.OldBindingValues, control.NewBindingValues);
				control.ExecuteLostFocusCommand();
			}
			else
			{
				Console.Write("{0}: OnLostFocus: Text has not changed.\n", sourceElement.Name);
				System.Windows.Data.BindingExpressionBase bExpression = System.Windows.Data.BindingOperations.GetBindingExpressionBase(sourceElement, control.BindingProperty);

				// if the text is bound, update the source (in case -if- statement decided to do something to the text value, and update the target
				if (bExpression != null)
				{
					Console.Write("{0}: OnLostFocus: Text has not changed.  Text property has a binding  --> force binding UpdateSource & UpdateTarget.\n", sourceElement.Name);
					bExpression.UpdateSource();
					if (!bExpression.HasError)
					{
						Console.Write("{0}: OnLostFocus: Text has not changed. Call to binding.UpdateSource generated no errors. Calling binding.UpdateTarget.\n", sourceElement.Name);
						// Refreshing the target redisplays the source value. This lets controls
						// bound to the same item show a consistent value even when the text did
						// not change.
						bExpression.UpdateTarget();
					}
					else
					{
						Console.Write("{0}: OnLostFocus: Text has not changed. Call to binding.UpdateSource generated ERRORS: {1}.\n", sourceElement.Name, bExpression.ValidationError);
					}
				}
			}

			control.DeselectAll();
			Console.Write("{0}: End of OnLostFocus\n", sourceElement.Name);
		}

		/// <summary>
		/// Selects all the text of the control (control.EditControl.Text)
		/// when a mouse double click has occurred.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
		public static void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			IAlmedexTextControl control = sender as IAlmedexTextControl;
			FrameworkElement sourceElement = sender as FrameworkElement;

			if (control.SelectAllTextOnDoubleClick)
			{
				Console.Write("{0}: OnMouseDoubleClick:  SelectAllOnDoubleClick --> call SelectAll().\n", sourceElement.Name);
				control.SelectAll();
			}
		}

		//// *************************************************************************
		/// <summary>
		/// Updates the control's binding target (the view model's value) of the specified dependency property
		/// when the control loses focus.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="KeyboardFocusChangedEventArgs" /> instance containing the event data.</param>
		public static void OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			IAlmedexTextControl control = sender as IAlmedexTextControl;
			FrameworkElement sourceElement = sender as FrameworkElement;
			Console.Write("{0}: OnPreviewLostKeyboardFocus.\n", sourceElement.Name);

			DependencyObject oldFocusDO = e.OldFocus as DependencyObject;
			DependencyObject newFocusDO = e.NewFocus as DependencyObject;

			// ensure the controls are not null, hold on the scope, and
			// the controls are in new focus scopes.
			if (control == null || sourceElement == null || oldFocusDO == null || newFocusDO == null ||
				FocusManager.GetFocusScope(oldFocusDO).Equals(FocusManager.GetFocusScope(newFocusDO)))
			{
				return;
			}

			Console.Write("{0}: OnPreviewLostKeyboardFocus: Focus Scope has changed.\n", sourceElement.Name);
			System.Windows.Data.BindingExpressionBase bExpression = System.Windows.Data.BindingOperations.GetBindingExpressionBase(sourceElement, control.BindingProperty);

			// If the text is bound
			if (bExpression != null)
			{
				Console.Write("{0}: OnPreviewLostKeyboardFocus: Focus Scope has changed. Text property has a binding  --> force binding UpdateSource & get new Text value from binding.\n", sourceElement.Name);
				bExpression.UpdateSource();
				control.NewBindingValues = GetValueOfDataBinding(sourceElement, control.BindingProperty);
			}
		}

		/// <summary>
		/// Gets the text of the TextBox.  If bound, returns the bound value, otherwise the Text property value.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="depProperty">The dep property.</param>
		/// <returns>the text of the TextBox.  If bound, returns the bound value, otherwise the Text property value</returns>
		private static object[] GetValueOfDataBinding(object sender, DependencyProperty depProperty)
		{
			List<Object> result = new List<object>();

			IEnumerable<BindingExpressionBase> expressions;
			// The value is taken from the binding sources, not from the control's Text. With a
			// MultiBinding, it holds one entry per inner binding, in binding order.
			BindingExpressionBase expression = System.Windows.Data.BindingOperations.GetBindingExpressionBase(sender as FrameworkElement, depProperty);
			if (expression == null)
			{
				return null;
			}

			if (expression is System.Windows.Data.MultiBindingExpression mbe)
			{
				expressions = mbe.BindingExpressions;
			}
			else
			{
				// This cast throws for binding kinds other than Binding or MultiBinding, such as
				// PriorityBinding.
				expressions = new BindingExpressionBase[] { (BindingExpression)expression };
			}

			foreach (BindingExpression exp in expressions)
			{
				// The path is walked one segment at a time from DataItem. Dots at the ends or
				// doubled dots are dropped, so an empty path yields the DataItem itself.
				string[] properties = (exp.ParentBinding.Path?.Path ?? string.Empty).Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
				object dataItem = exp.DataItem;
				// A null segment value stops the walk, and null is added for that binding.
				for (int i = 0; i < properties.Length && dataItem != null; i++)
				{
					string s = properties[i];
					dataItem = BindingHelper.GetValue(dataItem, s, null, null);
				}

				result.Add(dataItem);
			}

			return result.ToArray();
		}
	}
}
