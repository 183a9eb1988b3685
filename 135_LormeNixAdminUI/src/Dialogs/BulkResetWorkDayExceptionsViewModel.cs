/*
 * Backs the bulk-reset dialog: the user picks a begin and end date and the weekdays to mark off,
 * and the chosen values are written into the BulkResetWorkDayExceptionsArgs passed to the
 * constructor. The constructor sets the default dates and the displayed range. OK validates the
 * range and, on failure, shows a message and stays open; otherwise it requests close with true and
 * calls SetExceptions. Cancel closes without touching the args, so their StartDate, EndDate and
 * DaysOff keep whatever they held.
 */
using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Admin.UI.Dialogs
{
    public sealed class BulkResetWorkDayExceptionsViewModel : EmptyViewModel
    {
        #region data fields

        private readonly ICommand _okCommand;
        private readonly ICommand _cancelCommand;
        /// <summary>
        /// Supplies MinimumDate and MaximumDate and receives the result on OK; it must not be null,
        /// since the constructor reads it at once.
        /// </summary>
        private readonly BulkResetWorkDayExceptionsArgs _bulkResetWorkDayExceptionsArgs;

        #endregion data fields

        #region properties

        private DateTime _beginDate;
        private DateTime _endDate;

        private bool _isSundaySelected;
        private bool _isMondaySelected;
        private bool _isTuesdaySelected;
        private bool _isWednesdaySelected;
        private bool _isThursdaySelected;
        private bool _isFridaySelected;
        private bool _isSaturdaySelected;

        /// <summary>
        /// Span the whole calendar years of the default dates; changing BeginDate or EndDate does
        /// not update them.
        /// </summary>
        private DateTime _displayStartDate;
        private DateTime _displayEndDate;

        public DateTime EndDate
        {
            get { return _endDate; }
            set { Set(ref _endDate, value, nameof(EndDate)); }
        }

        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { Set(ref _beginDate, value, nameof(BeginDate)); }
        }

        public DateTime DisplayEndDate
        {
            get { return _displayEndDate; }
            set
            {
                Set(ref _displayEndDate, value, nameof(DisplayEndDate));
            }
        }

        public DateTime DisplayStartDate
        {
            get { return _displayStartDate; }
            set { Set(ref _displayStartDate, value, nameof(DisplayStartDate)); }
        }

        public ICommand OKCommand => _okCommand;
        public ICommand CancelCommand => _cancelCommand;

        /// <summary>
        /// Read straight from the args; the dialog does not validate the chosen dates against them.
        /// </summary>
        public DateTime MinimumDate { get { return _bulkResetWorkDayExceptionsArgs.MinimumDate; } }
        public DateTime MaximumDate { get { return _bulkResetWorkDayExceptionsArgs.MaximumDate; } }

        public bool IsSundaySelected
        {
            get { return _isSundaySelected; }
            set { Set(ref _isSundaySelected, value, nameof(IsSundaySelected)); }
        }
        public bool IsMondaySelected
        {
            get { return _isMondaySelected; }
            set { Set(ref _isMondaySelected, value, nameof(IsMondaySelected)); }
        }
        public bool IsTuesdaySelected
        {
            get { return _isTuesdaySelected; }
            set { Set(ref _isTuesdaySelected, value, nameof(IsTuesdaySelected)); }
        }
        public bool IsWednesdaySelected
        {
            get { return _isWednesdaySelected; }
            set { Set(ref _isWednesdaySelected, value, nameof(IsWednesdaySelected)); }
        }
        public bool IsThursdaySelected
        {
            get { return _isThursdaySelected; }
            set { Set(ref _isThursdaySelected, value, nameof(IsThursdaySelected)); }
        }
        public bool IsFridaySelected
        {
            get { return _isFridaySelected; }
            set { Set(ref _isFridaySelected, value, nameof(IsFridaySelected)); }
        }
        public bool IsSaturdaySelected
        {
            get { return _isSaturdaySelected; }
            set { Set(ref _isSaturdaySelected, value, nameof(IsSaturdaySelected)); }
        }

        #endregion properties

        public BulkResetWorkDayExceptionsViewModel(BulkResetWorkDayExceptionsArgs bulkResetWorkDayExceptionsArgs)
        {
            _bulkResetWorkDayExceptionsArgs = bulkResetWorkDayExceptionsArgs;
            _okCommand = new DelegateCommand(OK);
            _cancelCommand = new DelegateCommand(Cancel);

            // When the minimum date falls in another year, both dates default to it; otherwise
            // both default to today. Example: a minimum date in the previous year gives begin =
            // end = that date, and the display range runs from January 1 to December 31 of that
            // year.
            if (_bulkResetWorkDayExceptionsArgs.MinimumDate.Year != DateTime.Now.Year)
            {
                _beginDate = _bulkResetWorkDayExceptionsArgs.MinimumDate;
                _endDate = _beginDate;
            }
            else
            {
                _beginDate = DateTime.Now.Date;
                _endDate = DateTime.Now.Date;
            }

            _displayStartDate = new DateTime(_beginDate.Year, 1, 1);
            _displayEndDate = new DateTime(_endDate.Year, 12, 31);
        }

        private void Cancel()
        {
            // No result is passed here, unlike OK, which closes with true.
            OnRequestClose();
        }

        private void OK()
        {
            // Validation looks only at the dates, not the weekday flags, so OK succeeds with no
            // weekday selected and then yields an empty DaysOff.
            if (!ValidateBeginAndEndDate(_beginDate, _endDate, out var errormsg))
            {
                MessageBoxEx.ShowInformationMessage(errormsg);
                return;
            }
            // Close is requested with true before the args are filled; SetExceptions then computes
            // DaysOff from the current selections.
            OnRequestClose(true);
            _bulkResetWorkDayExceptionsArgs.SetExceptions(
                _beginDate,
                _endDate,
                IsSundaySelected,
                IsMondaySelected,
                IsTuesdaySelected,
                IsWednesdaySelected,
                IsThursdaySelected,
                IsFridaySelected,
                IsSaturdaySelected);
        }

        private bool ValidateBeginAndEndDate(DateTime beginDate, DateTime endDate, out string errorMsg)
        {
            bool result = true;
            errorMsg = string.Empty;
            // Only the date parts are compared, so times of day never fail the check.
            if (endDate.Date < beginDate.Date)
            {
                // Each message is wrapped in line breaks and appended to errorMsg; for one pair of
                // dates at most one of the two rules can fail.
                errorMsg += $"\n{Resource.WorkStationCapacity_SetCapacitiesEndDateMustGreaterThanOrEqualBeginDateMsg}\n";
                result = false;
            }

            // The end may be at most five years after the begin date: an end on the same calendar
            // day five years later passes, one day later fails.
            if (endDate.Date > beginDate.AddYears(5).Date)
            {
                errorMsg += $"\n{Resource.WorkStationCapacity_SetCapacitiesEndDateMustWithin5YearsMsg}\n";
                result = false;
            }

            return result;
        }
    }
}
