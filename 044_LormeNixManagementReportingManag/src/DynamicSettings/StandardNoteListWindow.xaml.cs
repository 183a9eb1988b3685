/*
 * Dialog window for the note tree. A left-button press on a checkbox runs the box's bound command
 * by hand and marks the event handled, so the command's toggle logic alone decides the new state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Reporting.Helper;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// Interaction logic for StandardNoteListWindow.xaml
    /// </summary>
    public partial class StandardNoteListWindow : Window
    {
        public StandardNoteListWindow()
        {
            InitializeComponent();
			
            WindowHelper.MakeDialogWindow(this);
        }

        /// <summary>
        /// Marking the preview event handled stops the checkbox's own click toggle from flipping it
        /// again after the command; a box with no command keeps its normal behaviour.
        /// </summary>
        private void SelectedCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var cb = (CheckBox) sender;
            ICommand command = cb.Command;
            object commandParameter = cb.CommandParameter;

            if (command != null)
            {
                // manually invoke the command, we are going to handle the event
                command.Execute(commandParameter);
                e.Handled = true;
            }
        }
    }
}
