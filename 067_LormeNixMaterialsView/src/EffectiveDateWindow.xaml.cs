/*
 * Dialog for choosing an effective date, either a new one or a change to an existing one. A nested
 * view model holds the candidate date and the dates already in use. Each window constructor builds
 * the matching view model, sets it as the DataContext and focuses the date picker. OK runs the
 * view model's validation and closes with DialogResult true only when no errors come back; callers
 * then read the chosen date through the window's DateTime property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;

namespace LormeNix.Materials.View
{
    public partial class EffectiveDateWindow
    {
        public class ViewModel : ValidatableViewModel
        {
            /// <summary>
            /// Copied to an array once in each constructor, so later changes to the caller's
            /// sequence are not seen.
            /// </summary>
            private readonly DateTime[] _existingDates;
            private DateTime _dateTime;
            private string _windowsTitle;

            
            public IEnumerable<DateTime> ExistingDates
            {
                get { return _existingDates; }
            }

            public DateTime DateTime
            {
                get { return _dateTime; }
                set
                {
                    if (value == _dateTime) { return; }
                    _dateTime = value;
                    OnPropertyChanged("DateTime");
                }
            }

            public string WindowsTitle
            {
                get { return _windowsTitle; }
            }

            public ViewModel(IEnumerable<DateTime> existingDates)
            {
                _existingDates = existingDates.ToArray();
                _dateTime = System.DateTime.Now.Date;
                // Dates are compared by their short date text, so the time of day is ignored. For
                // example, if today and tomorrow are already taken, the loop starts at today and
                // stops on the day after tomorrow.
                while (_existingDates.Any(d => d.ToShortDateString() == _dateTime.ToShortDateString()))
                {
                    _dateTime = _dateTime.AddDays(1);
                }
                _windowsTitle = "Add New Effective Date";
            }

            public ViewModel(DateTime dateTime, IEnumerable<DateTime> existingDates)
            {
                // The date being edited is left out of the existing set so that it does not count
                // as clashing with itself.
                _existingDates = existingDates.Where(dt => dt.Date != dateTime.Date).ToArray();
                _dateTime = dateTime;
                _windowsTitle = "Edit Effective Date";
            }
        }

        public DateTime DateTime
        {
            // Casts the DataContext, so this throws if the DataContext has been replaced by
            // anything other than this view model.
            get { return ((ViewModel)DataContext).DateTime; }
        }

        public EffectiveDateWindow()
        {
            InitializeComponent();
            // With no existing dates the proposed date is simply today.
            DataContext = new ViewModel(Enumerable.Empty<DateTime>());
            _effectiveDatePicker.Focus();
        }

        public EffectiveDateWindow(IEnumerable<DateTime> existingDates)
        {
            InitializeComponent();
            DataContext = new ViewModel(existingDates);
            _effectiveDatePicker.Focus();
        }

        public EffectiveDateWindow(DateTime dateTime, IEnumerable<DateTime> existingDates)
        {
            InitializeComponent();
            DataContext = new ViewModel(dateTime, existingDates);
            _effectiveDatePicker.Focus();
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            var model = (ViewModel) DataContext;
            var errors = model.Validate();
            // A null error list counts as valid, the same as an empty one.
            if (errors != null && errors.Any())
            {
                return;
            }
            DialogResult = true;
            Close();
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
