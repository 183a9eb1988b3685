using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Interfaces;
using System;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// A text box that records its bound value on focus entry and exit, so that a change can be
	/// detected when focus leaves.
	/// </summary>
	public partial class AlmedexTextBox : TextBox, IAlmedexTextControl
	{
		public object[] OldBindingValues
		{
			get { return _oldBindingValues; }
			set { _oldBindingValues = value; }
		}

		public object[] NewBindingValues
		{
			get { return _newBindingValues; }
			set { _newBindingValues = value; }
		}

		object[] _oldBindingValues;
		object[] _newBindingValues;
		bool _mouseDown;

		public static readonly DependencyProperty LostFocusCommandProperty =
			DependencyProperty.Register("LostFocusCommand", typeof(ICommand), typeof(AlmedexTextBox), new FrameworkPropertyMetadata());

		public static readonly DependencyProperty LostFocusCommandParameterProperty =
			DependencyProperty.Register("LostFocusCommandParameter", typeof(object), typeof(AlmedexTextBox), new FrameworkPropertyMetadata());

		public static readonly DependencyProperty SelectAllTextOnDoubleClickProperty =
			DependencyProperty.Register("SelectAllTextOnDoubleClick", typeof(bool), typeof(AlmedexTextBox), new FrameworkPropertyMetadata());


		public bool SelectAllTextOnDoubleClick
		{
			get { return (bool)GetValue(SelectAllTextOnDoubleClickProperty); }
			set { SetValue(SelectAllTextOnDoubleClickProperty, value); }
		}

		public bool HasTextValueChanged
		{
			get
			{
				// Structural comparison matches the arrays element by element, so two separate
				// arrays holding equal values count as unchanged. When both arrays are null they
				// compare equal.
				return !System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(OldBindingValues, NewBindingValues);
			}
		}

		/// <summary>
		/// Tells the shared helper which dependency property holds the bound value.
		/// </summary>
		public DependencyProperty BindingProperty { get { return TextProperty; } }

		/// <summary>
		/// True from a preview mouse-down until the next mouse-up on this box, letting focus
		/// handlers tell a mouse click from keyboard focus.
		/// </summary>
		public bool IsMouseDown
		{
			get { return _mouseDown; }
		}

		/// <summary>
		/// The getters and setters are static, so the command can be set in XAML like an attached
		/// property on any element.
		/// </summary>
		public static ICommand GetLostFocusCommand(DependencyObject target) // LostFocusCommand
		{
			return (ICommand)target.GetValue(LostFocusCommandProperty);
		}

		public static void SetLostFocusCommand(DependencyObject target, ICommand value) // LostFocusCommand
		{
			target.SetValue(LostFocusCommandProperty, value);
		}

		public static object GetLostFocusCommandParameter(DependencyObject target) // LostFocusCommandParameter
		{
			return target.GetValue(LostFocusCommandParameterProperty);
		}

		public static void SetLostFocusCommandParameter(DependencyObject target, object value) // LostFocusCommandParameter
		{
			target.SetValue(LostFocusCommandParameterProperty, value);
		}

        /// <summary>
        /// This function is called whenever focus leaves the TextBox, regardless of why.
        /// Do not write handlers for lost focus. Make them in the static functions. 
        /// See AlmedexTextControlHelper for an example.
        /// 
        /// Note that the logical focus never leaves the textbox, even though keyboard focus leaves
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			Console.Write("{0}: OnLostKeyboardFocus\n", this.Name);
			base.OnLostKeyboardFocus(e); // show cursor
			// Runs after the base handler, so the helper sees the state the base handler has
			// already updated.
			AlmedexTextControlHelper.OnLostKeyboardFocus(this, e); // set "_newBindingValues = Text;"
        }

        /// <summary>
        /// This function is called whenever focus enters the TextBox, regardless of why.
        /// 
        /// Note that the logical focus never leaves the textbox, even though keyboard focus leaves
        /// the control.
        /// Therefore, logical focus will not cause the caret to appear, we have to make the caret
        /// appear here instead using keyboard focus
        /// 
        /// Do not write handlers for gotfocus. Make them in the static functions. 
        /// See AlmedexTextControlHelper for an example.
        /// </summary>
        /// <param name="e"></param>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			Console.Write("{0}: OnGotFocus: _stringLength = {1}, _mousedown = {2}\n", this.Name, this.Text.Length, _mouseDown);
			base.OnGotFocus(e); // show cursor
			// Runs after the base handler, so the caret is already shown when the helper records
			// the starting value.
			AlmedexTextControlHelper.OnGotFocus(this, e); // set "_oldBindingValues = Text;"
        }

        /// <summary>
        /// Called also when focus leaves textbox
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(RoutedEventArgs e)
		{
			Console.Write("{0}: Start of OnLostFocus\n", this.Name);
			base.OnLostFocus(e);
			Console.Write("{0}: After call to base.OnLostFocus\n", this.Name);
			AlmedexTextControlHelper.OnLostFocus(this, e);
		}

		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);
			// Set after the base call, so base preview handlers still see the previous state.
			_mouseDown = true;
			Console.Write("{0}: PreviewMouseDown: set _mousedown to true\n", this.Name);
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			Console.Write("{0}: MouseUp: set _mousedown to false\n", this.Name);
			base.OnMouseUp(e);
			// If the button is released outside this box, this flag can stay true until the next
			// mouse-up here.
			_mouseDown = false;
		}
        
		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			Console.Write("{0}: OnMouseDoubleClick\n", this.Name);
			base.OnMouseDoubleClick(e);
			AlmedexTextControlHelper.OnMouseDoubleClick(this, e);
		}


		/// <summary>
		/// THis function is called whenever focus leaves the textbox,
		/// REGARDLESS of whether due to:
		///    1. user click/tab on another element causing the focus to leave
		///    2. early notification, that focus is about to leave the textbox
		///    3. user call textbox.Focus() fot programmatic focus
		///    4. programmatic Keyboard.Focus(textbox) for programmatic focus
		///    5. programmatic call elementThatHasFocus.Focus(), for programmatic focus
		///    6. programmatic call elementThatHasFocus.MoveFocus, for programmatic focus
		/// </summary>
		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			Console.Write("{0}: OnPreviewLostKeyboardFocus.\n", this.Name);
			// The base handler is not called; all preview behavior is left to the helper.
			AlmedexTextControlHelper.OnPreviewLostKeyboardFocus(this, e);
		}

		/// <summary>
		/// Called from the helper, not from a focus event directly. With no command set, nothing
		/// happens.
		/// </summary>
		public void ExecuteLostFocusCommand()
		{
			var command = GetLostFocusCommand(this);
			if(command != null)
			{
				Console.Write("{0}: ExecuteLostFocusCommand.\n", this.Name);
				command.Execute(GetLostFocusCommandParameter(this));
			}
		}

		public void DeselectAll()
		{
			// Collapses the selection to an empty range at the start of the text.
			Select(0, 0);
		}
	}
}
