/*
 * Extends the DevExpress lookup editor so a view model can react to it through commands and so the
 * keyboard commits choices. Typed text that matches no grid row goes to ProcessNewValueCommand,
 * both from the ProcessNewValue event and from Tab or Enter. Popup opening and focus are forwarded
 * to their own commands with their own parameters. Letter, digit and arrow keys open the popup.
 * Tab and Enter in the editor or in the open popup go through ProcessKeyTabEnter, which writes the
 * focused row, or a value read from it along ValueMember, to EditValue. A static constructor
 * registers the editor with its settings class before any instance exists.
 */
namespace LormeNix.Foundation.UI.Controls
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;

	using DevExpress.Data.Filtering;
	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Grid;
	using DevExpress.Xpf.Grid.LookUp;

	using DependencyObject = System.Windows.DependencyObject;
	using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;
	using KeyEventArgs = System.Windows.Input.KeyEventArgs;
	using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
	using PropertyMetadata = System.Windows.PropertyMetadata;
    using DevExpress.Xpf.Editors.Popups;

    public class CustomLookUpEdit : LookUpEdit
	{
		/// <summary>
		/// Copied from CustomLookUpEditSettings.IsDefaultEditor when settings are assigned to this
		/// editor.
		/// </summary>
		public static readonly DependencyProperty IsDefaultEditorProperty = DependencyProperty.Register("IsDefaultEditor", typeof(bool), typeof(CustomLookUpEdit));
		public bool IsDefaultEditor
		{
			get
			{
				return (bool)GetValue(IsDefaultEditorProperty);
			}
			set
			{
				SetValue(IsDefaultEditorProperty, value);
			}
		}

		public static readonly DependencyProperty ProcessNewValueCommandProperty = DependencyProperty.Register("ProcessNewValueCommand",
			typeof(ICommand),
			typeof(CustomLookUpEdit),
			new PropertyMetadata(OnProcessNewValueCommandChanged));

		public ICommand ProcessNewValueCommand
		{
			get
			{
				return (ICommand)GetValue(ProcessNewValueCommandProperty);
			}
			set
			{
				SetValue(ProcessNewValueCommandProperty, value);
			}
		}

		public static readonly DependencyProperty PopupOpeningCommandProperty = DependencyProperty.Register("PopupOpeningCommand",
			typeof(ICommand),
			typeof(CustomLookUpEdit),
			new PropertyMetadata());

		public ICommand PopupOpeningCommand
		{
			get
			{
				return (ICommand)GetValue(PopupOpeningCommandProperty);
			}
			set
			{
				SetValue(PopupOpeningCommandProperty, value);
			}
		}

		public static readonly DependencyProperty PopupOpeningCommandParameterProperty = DependencyProperty.Register("PopupOpeningCommandParameter",
			typeof(object),
			typeof(CustomLookUpEdit),
			new PropertyMetadata());

		public object PopupOpeningCommandParameter
		{
			get
			{
				return GetValue(PopupOpeningCommandParameterProperty);
			}
			set
			{
				SetValue(PopupOpeningCommandParameterProperty, value);
			}
		}

		public static readonly DependencyProperty GotFocusCommandProperty = DependencyProperty.Register("GotFocusCommand",
			typeof(ICommand),
			typeof(CustomLookUpEdit),
			new PropertyMetadata());

		public ICommand GotFocusCommand
		{
			get
			{
				return (ICommand)GetValue(GotFocusCommandProperty);
			}
			set
			{
				SetValue(GotFocusCommandProperty, value);
			}
		}

		public static readonly DependencyProperty GotFocusCommandParameterProperty = DependencyProperty.Register("GotFocusCommandParameter",
			typeof(object),
			typeof(CustomLookUpEdit),
			new PropertyMetadata());

		public object GotFocusCommandParameter
		{
			get
			{
				return GetValue(GotFocusCommandParameterProperty);
			}
			set
			{
				SetValue(GotFocusCommandParameterProperty, value);
			}
		}

		/// <summary>
		/// Reads the live modifier state at call time, and is true when Ctrl is held with or
		/// without other modifiers.
		/// </summary>
		private static bool IsControlPressed
		{
			get
			{
				ModifierKeys modifierKeys = Keyboard.Modifiers;
				return (modifierKeys & ModifierKeys.Control) == ModifierKeys.Control;
			}
		}

		/// <summary>
		/// Registers this editor and CustomLookUpEditSettings with the DevExpress editor settings
		/// provider the first time this type is used. The settings class does the same, so
		/// whichever type is touched first registers the pair.
		/// </summary>
		static CustomLookUpEdit()
		{
			CustomLookUpEditSettings.RegisterCustomEdit();
		}

		private static void OnProcessNewValueCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var edit = obj as CustomLookUpEdit;
			if (edit != null)
			{
				// Subscribes only when a command replaces none and unsubscribes only when it is
				// cleared, so swapping one command for another keeps exactly one subscription. The
				// handler reads the current command when it runs.
				if (args.OldValue == null && args.NewValue != null)
				{
					edit.ProcessNewValue += editor_ProcessNewValue;
				}
				else if (args.OldValue != null && args.NewValue == null)
				{
					edit.ProcessNewValue -= editor_ProcessNewValue;
				}
			}
		}

		private static void editor_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
		{
			var edit = sender as CustomLookUpEdit;
			if (edit != null && edit.ProcessNewValueCommand != null)
			{
				GridControl grid = edit.GetGridControl();
				if (grid == null)
				{
					return;
				}
				// A focused row means the text matched an existing item, so only unmatched text
				// reaches the command; typing a name that no row contains sends that text.
				if (grid.GetFocusedRow() == null)
				{
					edit.ProcessNewValueCommand.Execute(e.DisplayText);
				}
			}
		}

		public CustomLookUpEdit()
		{
			this.PopupOpening += this.CustomLookUpEdit_PopupOpening;

			// Rows match when they contain the typed text anywhere, not only at the start.
			this.FilterCondition = FilterCondition.Contains;
			this.EditorActivated += this.CustomLookUpEdit_EditorActivated;
			this.GotFocus += this.CustomLookUpEdit_GotFocus;
		}

        protected override void AfterPreviewKeyDown(KeyEventArgs e)
        {
            base.AfterPreviewKeyDown(e);

            if (!this.IsPopupOpen)
            {
                // Only letters, top-row digits, numpad digits and Up/Down open a closed popup;
                // Tab, Enter and punctuation leave it closed.
                if ((e.Key >= Key.A && e.Key <= Key.Z) || (e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Up || e.Key == Key.Down)
                {
                    this.ShowPopup();
                }
            }
        }

		private void CustomLookUpEdit_PopupOpening(object sender, OpenPopupEventArgs e)
		{
			// Forward Popup Opening event to view model
			ICommand popupOpeningCommand = this.PopupOpeningCommand;
			if (popupOpeningCommand != null)
			{
				popupOpeningCommand.Execute(this.PopupOpeningCommandParameter);
			}
		}

		private void CustomLookUpEdit_GotFocus(object sender, RoutedEventArgs e)
		{
			// Forward GotFocus event to view model
			ICommand gotFocusCommand = this.GotFocusCommand;
			if (gotFocusCommand != null)
			{
				gotFocusCommand.Execute(this.GotFocusCommandParameter);
			}
		}

		protected override void OnPopupOpened()
		{
			base.OnPopupOpened();
			this.Popup.Placement = PlacementMode.Bottom;
			// NaN is the value WPF treats as no fixed size, so the popup height follows its
			// content.
			this.PopupHeight = double.NaN;

            var searchLookUpEditStyleSettings = this.StyleSettings as SearchLookUpEditStyleSettings;
            
            if (searchLookUpEditStyleSettings != null || this.IsLimitedToExistingValues)
			{
                // Replaces any earlier handler on each opening, so Tab and Enter in the popup
                // run once after repeated opens.
                this.Popup.PreviewKeyDown -= this.LookUp_PreviewKeyDown;
                this.Popup.PreviewKeyDown += this.LookUp_PreviewKeyDown;
			}
		}

        /// <summary>
        /// With a focused row and isChangingEditValue true, EditValue gets the row, or the value
        /// read along ValueMember when that is set. With no focused row, the typed text goes to
        /// ProcessNewValueCommand whatever the flag. A focused row with the flag false changes
        /// nothing. When no grid is available, nothing happens, not even closing the popup.
        /// </summary>
        private void ProcessKeyTabEnter(bool isChangingEditValue)
        {
            var gridControl = this.GetGridControl();
            if (gridControl == null)
            {
                return;
            }
            var focusedValue = gridControl.GetFocusedRow();
            if (focusedValue != null && isChangingEditValue)
            {
                if (string.IsNullOrWhiteSpace(this.ValueMember))
                {
                    this.EditValue = focusedValue;
                }
                else
                {
                    this.EditValue = this.GetEditValueFromMember(focusedValue);
                }
            }
            else if (focusedValue == null && this.ProcessNewValueCommand != null)
            {
                // The search style keeps its typed text in the grid view's search string, so that
                // text is sent; otherwise the editor's display text is sent.
                this.ProcessNewValueCommand.Execute((this.StyleSettings is SearchLookUpEditStyleSettings) ? gridControl.View.SearchString : this.DisplayText);
            }

            if (this.StyleSettings is SearchLookUpEditStyleSettings || this.IsLimitedToExistingValues)
            {
                this.ClosePopup();
            }
        }

		private void LookUp_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Inside the popup, Tab commits only while the popup is open, and Enter commits unless
			// Ctrl is held. Ctrl+Enter with no focused row still runs the new-value command.
			if (e.Key == Key.Tab)
			{
				this.ProcessKeyTabEnter(this.IsPopupOpen);
			}
			else if (e.Key == Key.Enter)
			{
				this.ProcessKeyTabEnter(!IsControlPressed);
			}
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// In the editor itself, Tab changes the value only when the popup is open and the
			// editor is limited to existing values, while Enter does so unless Ctrl is held.
			bool isLimitedToExistingValues = this.IsPopupOpen && this.IsLimitedToExistingValues;
			if (e.Key == Key.Tab)
			{
				this.ProcessKeyTabEnter(isLimitedToExistingValues);
			}
			else if (e.Key == Key.Enter)
			{
				if (isLimitedToExistingValues)
				{
					// Marking Enter handled stops it from routing further; the base handling below
					// still runs.
					e.Handled = true;
				}
				this.ProcessKeyTabEnter(!IsControlPressed);
			}
			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Follows ValueMember as a dotted path: "Customer.Id" reads Customer from the row and then
		/// Id from that. A segment that names no property returns null.
		/// </summary>
		private object GetEditValueFromMember(object focusedValue)
		{
			object editValue = focusedValue;
			var membersToInvoke = this.ValueMember.Split(new[] { '.' });
			foreach (var item in membersToInvoke)
			{
				PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(editValue)[item];
				if (propertyDescriptor == null)
				{
					return null;
				}
				editValue = propertyDescriptor.GetValue(editValue);
			}

			return editValue;
		}

		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			base.OnMouseDoubleClick(e);
		  this.SelectAll();
		}

        /// <summary>
        /// This is a plain CLR property, so it cannot be a binding target. It is read when the
        /// popup opens and on each Tab or Enter.
        /// </summary>
        public bool IsLimitedToExistingValues { get; set; }

		private void CustomLookUpEdit_EditorActivated(object sender, RoutedEventArgs e)
		{
			// Inside a grid cell, the in-place editor takes keyboard focus as soon as it is
			// activated, so typing reaches it.
			if (this.EditMode == EditMode.InplaceActive)
			{
				this.Focus();
			}
		}
	}
}
