using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using LormeNix.Reporting.Helper;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// Dialog for dynamic EntityTypeListSetting
	/// </summary>
	public partial class EntityTypeListWindow : Window
	{
		public EntityTypeListWindow()
		{
			this.InitializeComponent();
			// Setup must come after InitializeComponent so the window exists when the helper runs.
			WindowHelper.MakeDialogWindow(this);
		}

		/// <summary>
		/// Since the check boxes are inside a tree view there is no way to bind the isSelected.
		/// Runs the check box command instead of letting the check box toggle its own state.
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">The event arguments</param>
		private void SelectedCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Only wired to check boxes in the template, so the cast holds.
			CheckBox cb = (CheckBox)sender;
			ICommand command = cb.Command;
			object commandParameter = cb.CommandParameter;
			if (command != null)
			{
				command.Execute(commandParameter);
				// Handling the press stops the check box toggling itself; the command and the
				// bound state decide its look.
				e.Handled = true;
			}
		}
	}
}
