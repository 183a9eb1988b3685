/*
 * View model for a dialog that splits the selected scheduled job, either by a number of days or by
 * a maximum unit size. The two mode flags and the single numeric input feed SplitJob. SplitJob
 * validates, checks that the job's work station belongs to the controller's facility calendar and
 * calls the scheduled entity manager. On success or partial success it asks the controller to
 * refresh the view. The dialog closes after any validated attempt; Cancel only closes it.
 */
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using Prism.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Scheduling.UI.Dialogs
{
    public class SplitJobRibbonWindowViewModel : ValidatableViewModel
    {
        #region Instance fields

        private readonly ISchedulingController _controller;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        /// <summary>
        /// Calendar entries handed in at construction and passed unchanged to whichever split call
        /// runs.
        /// </summary>
        private readonly IList<IScheduledCalendarEntry> _scheduledEntities;
        private DelegateCommand _splitJobCommand;
        private bool _isTotalDaysSelected;
        private bool _isMaxUnitsSelected;
        /// <summary>
        /// One input serves both modes: a day count in total-days mode, a unit limit in max-units
        /// mode.
        /// </summary>
        private decimal _maxUnitsOrNumberOfDays;
        private DelegateCommand _cancelCommand;
        private ScheduledEntity _selectedItem;

        #endregion

        #region Constructor

        public SplitJobRibbonWindowViewModel(ISchedulingController controller, IScheduledEntityManagerBC scheduledEntityManagerBC, IList<IScheduledCalendarEntry> scheduledEntities)
        {
            _controller = controller;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
            _scheduledEntities = scheduledEntities;
            _splitJobCommand = new DelegateCommand(SplitJob);
            _cancelCommand = new DelegateCommand(() => OnRequestClose());
            // Total days is the default mode. Nothing here clears IsMaxUnitsSelected when it is
            // set, and SplitJob tests days first if both flags are true.
            IsTotalDaysSelected = true;
        }

        #endregion

        #region Properties

        public ICommand SplitJobCommand
        {
            get { return _splitJobCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public bool IsTotalDaysSelected
        {
            get { return _isTotalDaysSelected; }
            set { Set(ref _isTotalDaysSelected, value); }
        }

        public bool IsMaxUnitsSelected
        {
            get { return _isMaxUnitsSelected; }
            set { Set(ref _isMaxUnitsSelected, value); }
        }

        public decimal MaxUnitsOrNumberOfDays
        {
            get { return _maxUnitsOrNumberOfDays; }
            set { Set(ref _maxUnitsOrNumberOfDays, value); }
        }

        public ScheduledEntity SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Change notification is raised only when a different reference is assigned.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        #endregion

        #region Helper methods
        private void SplitJob()
        {
            // With any validation error nothing runs and the dialog stays open.
            if (Validator.Validate().Count == 0)
            {
                // Failure stays the result when neither mode applies, so the refresh below is
                // skipped.
                SchedulingLockAndRefreshStatus status = SchedulingLockAndRefreshStatus.Failure;
                // The work station ID is captured before splitting and handed to the refresh
                // afterwards.
                var existingWorkStationsID = SelectedItem.WorkStationsID;
                if (_controller.FacilityCalendar.WorkStationCollection.Any(x => x.Id == existingWorkStationsID))
                {
                    if (IsTotalDaysSelected)
                    {
                        // The decimal input is truncated to whole days, so 2.9 becomes 2.
                        status = _scheduledEntityManagerBC.SplitJobByNumberOfDays(SelectedItem, _scheduledEntities, _controller.Calendar, (int)MaxUnitsOrNumberOfDays, _controller.CurrentFacility.Id, _controller.WorkStationCapacities);
                    }
                    else if (IsMaxUnitsSelected && SelectedItem.UnitSize > MaxUnitsOrNumberOfDays)
                    {
                        // This split runs only when the job's UnitSize exceeds the limit. For
                        // example, size 100 with limit 40 splits, while size 30 with limit 40
                        // leaves status at Failure and skips the refresh.
                        status = _scheduledEntityManagerBC.SplitJobByMaxUnits(SelectedItem, _scheduledEntities, _controller.Calendar, MaxUnitsOrNumberOfDays, _controller.CurrentFacility.Id, _controller.WorkStationCapacities);
                    }
                    // Partial results refresh the view too, and the status is passed along with
                    // the job and its earlier work station ID.
                    if (status == SchedulingLockAndRefreshStatus.Success || status == SchedulingLockAndRefreshStatus.Partial)
                    {
                        _controller.RefreshViewAfterRefreshingSchedulingEntity(SelectedItem, existingWorkStationsID, status);
                    }
                }
                else
                {
                    // Shown when the job's work station is not in the facility calendar's work
                    // station collection; the dialog still closes afterwards.
                    MessageBoxEx.ShowErrorMessage(Resource.Scheduling_CannotPerformOperationWorkstationNotAssociatedWithCalendar);
                }
                // Closes with true after every validated attempt, whether the split succeeded,
                // failed or was not run.
                OnRequestClose(true);
            }
        }

        #endregion
    }
}
