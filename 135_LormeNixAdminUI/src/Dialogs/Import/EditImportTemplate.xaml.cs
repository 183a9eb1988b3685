/*
 * Backs the import template dialog window and exposes its name text box and two list boxes to the
 * view model through IEditImportTemplate, so the view model can focus, select and read items
 * without touching controls directly. The view model is marked for Unity property injection and is
 * stored as the DataContext. When either list box gets focus, the view model is told which list is
 * now active.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Dialogs.Import
{
	/// <summary>
	/// Interaction logic for EditImportTemplate.xaml
	/// </summary>
	public partial class EditImportTemplate : Window, IEditImportTemplate
	{
		#region Construction

		/// <summary>
		/// Constructs EditImportTemplate.
		/// </summary>
		public EditImportTemplate()
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(OnLoaded);
		}

		#endregion	// Construction

		#region Events

		/// <summary>
		/// Handles OnLoaded.
		/// </summary>
		/// <param name="sender">Object that routed the event.</param>
		/// <param name="e">Additional data for the event.</param>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			FocusOnName();

			// The view model must already be assigned by the time the window loads, since its flag
			// decides the initial selection.
			if (this.ViewModel.SelectAllNameTextOnStartup)
			{
				_templateNameTextBox.SelectAll();
			}
			else
			{
				// Puts the caret at the start of the name with nothing selected.
				_templateNameTextBox.Select(0, 0);
			}

			// Unsubscribing makes this focus and selection setup run only on the first Loaded
			// event.
			this.Loaded -= new RoutedEventHandler(OnLoaded);
		}

		#endregion	// Events

		#region Properties

		/// <inheritdoc/>
		[Unity.Dependency]
		public EditImportTemplateViewModel ViewModel
		{
			get { return this.DataContext as EditImportTemplateViewModel; }
			set
			{
				// Skips reassigning the same instance, which would otherwise re-raise DataContext
				// change handling.
				if (this.DataContext != value)
				{
					this.DataContext = value;
				}
			}
		}
		#endregion	// Properties

		#region Methods

		/// <inheritdoc />
		public void FocusOnName()
		{
			_templateNameTextBox.Focus();
		}

		/// <inheritdoc/>
		public void ClearSetTypeSelection()
		{
			_setTypesListBox.SelectedIndex = -1;
		}

		/// <inheritdoc/>
		public void SelectFirstSetType()
		{
			_setTypesListBox.SelectedIndex = 0;
		}

		/// <inheritdoc/>
		public object GetSetTypeSelection()
		{
			return _setTypesListBox.SelectedItem;
		}

		/// <inheritdoc/>
		public void ClearAppCatSelections()
		{
			// On this multi-select list, an index of -1 clears every selected item, not just one.
			_appCatsListBox.SelectedIndex = -1;
		}

		/// <inheritdoc/>
		public System.Collections.IList GetAppCatSelections()
		{
			return _appCatsListBox.SelectedItems;
		}

		/// <inheritdoc />
		System.Nullable<bool> IEditImportTemplate.ShowDialog()
		{
			return base.ShowDialog();
		}

		/// <inheritdoc />
		Window IEditImportTemplate.Owner
		{
			get { return base.Owner; }
			set { base.Owner = value; }
		}

		private void SetTypesListBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			// The view model clears the other list's selection here, so adding nodes uses only
			// this list.
			this.ViewModel.OnSetTypesListGotFocus();
		}

		private void AppCatsListBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			this.ViewModel.OnAppCatsListGotFocus();
		}

		#endregion  // Methods
	}
}
