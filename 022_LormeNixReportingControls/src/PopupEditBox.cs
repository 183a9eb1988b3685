/*
 * Implements a single-part string edit box with a popup and an optional side button, and re-raises
 * the popup's opening and closing as bubbling routed events. OnApplyTemplate finds the popup, the
 * drop-down button and the edit button by part name, and the Popup setter moves the Opened/Closed
 * handlers onto the new popup. The mouse overrides use those parts: clicks outside the buttons and
 * popup toggle the popup or take focus, and double-clicks cycle the bound property model's
 * standard values. Alt+Plus runs ButtonCommand when the button is a dialog launcher. Text passes
 * through unchanged, held by one StringPart.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Editors;
using ActiproSoftware.Windows.Controls.Editors.Primitives;
using ActiproSoftware.Windows.Controls.Grids.Controls;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Media;
#endregion

namespace LormeNix.Reporting.Controls
{
	/// <summary>
	/// Child content given to this element in XAML is assigned to PopupContent.
	/// </summary>
	[System.Windows.Markup.ContentProperty("PopupContent")]
	public class PopupEditBox : PartEditBoxBase<string>, IPropertyGridCellProxy
	{
		public const string PopupPartName = "PART_Popup";
		public const string TextBoxPartName = "PART_TextBox";
		/// <summary>
		/// Templates must use exactly this name, including its casing, for the edit button to be
		/// found.
		/// </summary>
		public const string EditButtonPartName = "Part_EditButton";
		/// <summary>
		/// The drop-down button is looked up under this private name, which lacks the PART_ prefix.
		/// </summary>
		private const string DropDownButtonPartName = "PopupButton";

		private Popup _popup;
		private DropDownButton _dropDownButton;
		private PropertyGridButton _expressionButton;

		public PopupEditBox()
		{
			this.DefaultStyleKey = typeof(PopupEditBox);

			// Sets the value to commit when the drop-down closes or the box loses focus.
			this.CommitTriggers = PartEditBoxCommitTriggers.DropDownClosed | PartEditBoxCommitTriggers.Unfocused;
		}

		public object PopupContent
		{
			get { return (object)GetValue(PopupContentProperty); }
			set { SetValue(PopupContentProperty, value); }
		}

		public static readonly DependencyProperty PopupContentProperty =
			DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupEditBox), new PropertyMetadata(null));

		public bool HasButton
		{
			get { return (bool)GetValue(HasButtonProperty); }
			set { SetValue(HasButtonProperty, value); }
		}

		public static readonly DependencyProperty HasButtonProperty =
			DependencyProperty.Register("HasButton", typeof(bool), typeof(PopupEditBox), new PropertyMetadata(false));

		public PropertyGridButtonIntent ButtonIntent
		{
			get { return (PropertyGridButtonIntent)GetValue(ButtonIntentProperty); }
			set { SetValue(ButtonIntentProperty, value); }
		}

		public static readonly DependencyProperty ButtonIntentProperty =
			DependencyProperty.Register("ButtonIntent", typeof(PropertyGridButtonIntent), typeof(PopupEditBox), new PropertyMetadata(PropertyGridButtonIntent.ExpressionEditor));

		public ICommand ButtonCommand
		{
			get { return (ICommand)GetValue(ButtonCommandProperty); }
			set { SetValue(ButtonCommandProperty, value); }
		}

		public static readonly DependencyProperty ButtonCommandProperty =
			DependencyProperty.Register("ButtonCommand", typeof(ICommand), typeof(PopupEditBox));


		public object ButtonCommandParameter
		{
			get { return (object)GetValue(ButtonCommandParameterProperty); }
			set { SetValue(ButtonCommandParameterProperty, value); }
		}

		public static readonly DependencyProperty ButtonCommandParameterProperty =
			DependencyProperty.Register("ButtonCommandParameter", typeof(object), typeof(PopupEditBox));

		public bool ValueRequired
		{
			get { return (bool)GetValue(ValueRequiredProperty); }
			set { SetValue(ValueRequiredProperty, value); }
		}

		public static readonly DependencyProperty ValueRequiredProperty =
		  DependencyProperty.Register("ValueRequired", typeof(bool), typeof(PopupEditBox), new PropertyMetadata(false));


		public bool ScalePopupContent
		{
			get { return (bool)GetValue(ScalePopupContentProperty); }
			set { SetValue(ScalePopupContentProperty, value); }
		}

		public static readonly DependencyProperty ScalePopupContentProperty =
		  DependencyProperty.Register("ScalePopupContent", typeof(bool), typeof(PopupEditBox), new PropertyMetadata(true));

		/// <summary>
		/// This is a read-only negation; with the default ScalePopupContent of true, it returns
		/// false.
		/// </summary>
		public bool ShowUnscaledPopupContent
		{
			get { return !ScalePopupContent; }
		}

		/// <summary>
		/// This is true only when the button is shown and meant as an expression editor;
		/// CoerceValidValue reads it.
		/// </summary>
		private bool IsExpressionInput
		{
			get { return HasButton && ButtonIntent == PropertyGridButtonIntent.ExpressionEditor; }
		}

		/// <summary>
		/// The setter unhooks the old popup before hooking the new one. As a result, a reapplied
		/// template leaves no handlers on a discarded popup and adds no duplicates, and assigning
		/// the same popup again does nothing.
		/// </summary>
		private Popup Popup
		{
			get { return _popup; }
			set
			{
				if ( _popup != value )
				{
					if ( _popup != null )
					{
						_popup.Opened -= OnPopupOpened;
						_popup.Closed -= OnPopupClosed;
					}

					_popup = value;

					if ( _popup != null )
					{
						_popup.Opened += OnPopupOpened;
						_popup.Closed += OnPopupClosed;
					}
				}
			}
		}

		/// <summary>
		/// The parts are resolved before the base call. A missing or wrongly typed part leaves its
		/// field null, which the Popup setter and the hit-test helpers check for.
		/// </summary>
		public override void OnApplyTemplate()
		{
			this.Popup = this.GetTemplateChild(PopupPartName) as Popup;
			_dropDownButton = this.GetTemplateChild(DropDownButtonPartName) as DropDownButton;
			_expressionButton = this.GetTemplateChild(EditButtonPartName) as PropertyGridButton;

			base.OnApplyTemplate();
		}

		/// <summary>
		/// This applies only with the DialogLauncher intent. Alt+Plus arrives as Key.System with
		/// SystemKey OemPlus, and it runs ButtonCommand with ButtonCommandParameter if CanExecute
		/// allows. The key is marked handled even without a command, so base never sees it. Other
		/// keys and intents go to base.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if ( ButtonIntent == PropertyGridButtonIntent.DialogLauncher )
			{
				if ( e.Key == Key.System && e.SystemKey == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Alt )
				{
					if ( ButtonCommand != null )
					{
						object param = ButtonCommandParameter;
						if ( ButtonCommand.CanExecute(param) )
							ButtonCommand.Execute(param);
					}

					e.Handled = true;
					return;
				}
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// A double-click outside the buttons and popup asks the DataContext IPropertyModel to move
		/// to its next standard value. The event is handled only when the model reports success.
		/// </summary>
		protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
		{
			if ( !IsClickOnButton(e) && !IsClickOnPopup(e) )
			{
				IPropertyModel model = this.DataContext as IPropertyModel;
				if ( model != null )
				{
					if ( model.CycleToNextStandardValue() )
					{
						e.Handled = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Clicks on a button or the popup go to base. Otherwise an open popup is closed and focus
		/// returns to the box, a non-editable box opens its popup, and an editable box only takes
		/// focus. In all three cases the event is handled.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			if ( IsClickOnButton(e) || IsClickOnPopup(e) )
				base.OnPreviewMouseLeftButtonDown(e);
			else
			{
				if ( this.IsPopupOpen )
				{
					this.IsPopupOpen = false;
					this.Focus();
				}
				else if ( !this.IsEditable )
				{
					this.IsPopupOpen = true;
				}
				else
				{
					this.Focus();
				}

				e.Handled = true;
			}
		}

		protected override string ConvertToString(string valueToConvert)
		{
			return valueToConvert;
		}

		/// <summary>
		/// A null request means no incremental (spin) changes are offered, and StringPart refuses
		/// them as well.
		/// </summary>
		protected override IncrementalChangeRequest<string> CreateIncrementalChangeRequest(IncrementalChangeRequestKind kind)
		{
			return null;
		}

		/// <summary>
		/// A single part covers the whole text, so the text is never split into segments.
		/// </summary>
		protected override IList<IPart> GenerateParts()
		{
			List<IPart> parts = new List<IPart>();
			parts.Add(new StringPart());

			return new ReadOnlyCollection<IPart>(parts);
		}

		protected override bool IsValidValue(string value)
		{
			return true;
		}

		protected override void RaiseValueChangedEvent()
		{
		}

		protected override void ResetValue()
		{
		}

		/// <summary>
		/// This always succeeds. With canCoerce the text goes through CoerceValidValue; otherwise
		/// it is kept as typed.
		/// </summary>
		protected override bool TryConvertFromString(string textToConvert, bool canCoerce, out string value)
		{
			if ( canCoerce )
				value = this.CoerceValidValue(textToConvert);
			else
				value = textToConvert;

			return true;
		}

		/// <summary>
		/// Any non-null string comes back unchanged, whether or not it is an expression; for
		/// example, "abc" returns "abc". Only null reaches the base coercion.
		/// </summary>
		protected override string CoerceValidValue(string value)
		{
			if ( IsExpressionInput )
			{
				if ( EditBoxHelper.IsValueAnExpression(value) )
					return value;
			}

			if ( value != null )
				return value;

			return base.CoerceValidValue(value);
		}

		/// <summary>
		/// This event bubbles from the edit box that owns the template popup when that popup opens;
		/// PopupClosedEvent below does the same on close.
		/// </summary>
		public static readonly RoutedEvent PopupOpenedEvent =
			EventManager.RegisterRoutedEvent("PopupOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupEditBox));

		public event RoutedEventHandler PopupOpened
		{
			add { this.AddHandler(PopupOpenedEvent, value); }
			remove { this.RemoveHandler(PopupOpenedEvent, value); }
		}

		public static readonly RoutedEvent PopupClosedEvent = EventManager.RegisterRoutedEvent(
			"PopupClosed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupEditBox));

		public event RoutedEventHandler PopupClosed
		{
			add { this.AddHandler(PopupClosedEvent, value); }
			remove { this.RemoveHandler(PopupClosedEvent, value); }
		}

		/// <summary>
		/// This walks up from the popup to its PopupEditBox ancestor and raises the event there
		/// with that box as source. If no such ancestor is found, nothing is raised.
		/// </summary>
		private void OnPopupOpened(object sender, EventArgs e)
		{
			PopupEditBox editBox = VisualTreeHelperExtended.GetAncestor<PopupEditBox>(sender as DependencyObject);
			if ( editBox != null )
			{
				RoutedEventArgs args = new RoutedEventArgs(PopupOpenedEvent, editBox);
				editBox.RaiseEvent(args);
			}
		}

		private void OnPopupClosed(object sender, EventArgs e)
		{
			PopupEditBox editBox = VisualTreeHelperExtended.GetAncestor<PopupEditBox>(sender as DependencyObject);
			if ( editBox != null )
			{
				RoutedEventArgs args = new RoutedEventArgs(PopupClosedEvent, editBox);
				editBox.RaiseEvent(args);
			}
		}

		/// <summary>
		/// The hit test runs at the pointer position relative to each button, and a non-null result
		/// means the pointer is over that button's visuals. The edit button counts only while
		/// HasButton is true.
		/// </summary>
		private bool IsClickOnButton(MouseButtonEventArgs e)
		{
			// Is mouse down on drop down button?
			if ( _dropDownButton != null && VisualTreeHelper.HitTest(_dropDownButton, e.MouseDevice.GetPosition(_dropDownButton)) != null )
				return true;

			if ( HasButton && _expressionButton != null )
				if ( VisualTreeHelper.HitTest(_expressionButton, e.MouseDevice.GetPosition(_expressionButton)) != null )
					return true;

			return false;
		}

		/// <summary>
		/// Popup content lives in its own visual tree, so a point that hits nothing in this control
		/// is counted as a click on the popup.
		/// </summary>
		private bool IsClickOnPopup(MouseButtonEventArgs e)
		{
			// Is mouse down on popup?
			if ( VisualTreeHelper.HitTest(this, e.MouseDevice.GetPosition(this)) == null )
				return true;

			return false;
		}

		#region StringPart Class

		/// <summary>
		/// StringPart is the one editable, non-literal, required part; it refuses spin requests and
		/// claims all of the text when parsing.
		/// </summary>
		internal class StringPart : ISpinnablePart<string>
		{
			private int _length;
			private int _startOffset;
			private string _stringValue;

			#region IPart Members

			public bool IsEditable
			{
				get { return true; }
			}

			public bool IsLiteral
			{
				get { return false; }
			}

			public bool IsOptional
			{
				get { return false; }
			}

			public int Length
			{
				get { return _length; }
				set { _length = value; }
			}

			public int StartOffset
			{
				get { return _startOffset; }
				set { _startOffset = value; }
			}

			public string StringValue
			{
				get { return _stringValue; }
				set { _stringValue = value; }
			}

			#endregion

			#region ISpinnablePart<string> Members


			public bool ApplyIncrementalChange(IncrementalChangeRequest<string> request)
			{
				return false;
			}

			#endregion


			#region IPart Members

			public bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
			{
				// The offset is the full text length whatever startOffset is, and 0 for null; for
				// example, "abc" gives 3.
				offset = (text == null) ? 0 : text.Length;
				return true;
			}

			#endregion
		}

		#endregion
	}
}
