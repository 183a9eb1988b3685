/*
 * Code-behind for a date review dialog that keeps its view model in the DataContext, resyncs a
 * date picker's text after each binding update, and shows a localized error when a typed date is
 * invalid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Foundation.UI.Controls;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for DateMoverReviewDialog.xaml
    /// </summary>
    public partial class DateMoverReviewDialog : Window
    {
        public DateMoverReviewDialog()
        {
            InitializeComponent();
        }

        public DateMoverReviewDialogViewModel ViewModel
        {
            get => (DateMoverReviewDialogViewModel)this.DataContext;
            set
            {
                // Assigning the same instance again is skipped, so no DataContext change is
                // raised.
                if ((object)value == this.DataContext)
                    return;
                this.DataContext = (object)value;
            }
        }

        private void dateTimePicker_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (!(sender is DatePicker datePicker))
                return;
            // A null SelectedDate gives an empty string and clears the text; otherwise the full
            // DateTime.ToString form, including the time, is shown.
            datePicker.Text = datePicker.SelectedDate.ToString();
        }

        private void dateTimePicker_DateValidationError(object sender, DatePickerDateValidationErrorEventArgs e)
        {
            MessageBoxEx.ShowErrorMessage(Resource.Invalid_Date_Message, (Window)null);
        }
    }
}
