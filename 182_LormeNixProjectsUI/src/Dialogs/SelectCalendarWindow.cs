/*
 * Shows a modal dialog for picking one calendar from a list. The window binds to itself, so the
 * XAML reads the Calendars and SelectedCalendar dependency properties directly. The OK and Cancel
 * handlers set DialogResult, which gives ShowDialog its true or false result before the window
 * closes.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    public partial class SelectCalendarWindow : Window
    {
        public SelectCalendarWindow()
        {
            InitializeComponent();
            // Self-binding lets XAML bindings resolve against the dependency properties below
            // rather than against an external view model.
            DataContext = this;
        }

        public static DependencyProperty CalendarsProperty = DependencyProperty.Register("Calendars", typeof(List<Calendar>), typeof(SelectCalendarWindow));
        public List<Calendar> Calendars
        {
            get { return (List<Calendar>)GetValue(CalendarsProperty); }
            set { SetValue(CalendarsProperty, value); }
        }

        public static DependencyProperty SelectedCalendarProperty = DependencyProperty.Register("SelectedCalendar", typeof(Calendar), typeof(SelectCalendarWindow));
        public Calendar SelectedCalendar
        {
            get { return (Calendar)GetValue(SelectedCalendarProperty); }
            set { SetValue(SelectedCalendarProperty, value); }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The caller should read SelectedCalendar only after ShowDialog returns true.
            this.DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
    }
}
