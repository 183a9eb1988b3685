/*
 * Backs a dialog that sets per-weekday capacities for the selected work stations over a date
 * range. The constructor copies the dates from SetCapacityArgs and creates one
 * SetCapacityDayOfTheWeek for each DayOfWeek value, in enum order from Sunday to Saturday. OK
 * checks the date range first, then the broken rules. Only when both pass does it request close
 * and write each day's capacity and both dates back into the same SetCapacityArgs object. Toggling
 * IsCapacityDistributed pushes the flag to every day row.
 */
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;



namespace LormeNix.Admin.UI.Dialogs
{
    public sealed class SetCapacityWindowViewModel : ValidatableViewModel
    {
        private readonly DelegateCommand _OKCommand;
        private readonly DelegateCommand _CancelCommand;
        private readonly int _numberOfWorkStationsSelected;
        private readonly SetCapacityArgs _setCapacityArgs;
        private DateTime _beginDate;
        private DateTime _endDate;
        private bool _isCapacityDistributed;
        /// <summary>
        /// The rows are kept in DayOfWeek order, because OK copies row i into DayCapacities[i].
        /// DayCapacities therefore needs at least seven slots.
        /// </summary>
        private readonly IList<SetCapacityDayOfTheWeek> _capacities = new List<SetCapacityDayOfTheWeek>();

        public SetCapacityWindowViewModel(SetCapacityArgs setCapacityArgs)
        {
            _setCapacityArgs = setCapacityArgs;
            _beginDate = _setCapacityArgs.StartDate;
            _endDate = _setCapacityArgs.EndDate;
            // The count is captured once, so later changes to SelectedWorkStations do not reach
            // the day rows.
            _numberOfWorkStationsSelected = _setCapacityArgs.SelectedWorkStations.Count;

            foreach (DayOfWeek weekday in Enum.GetValues(typeof (DayOfWeek)))
            {
                // Each row starts with the flag's default value false, because
                // _isCapacityDistributed has not been set yet.
                _capacities.Add(new SetCapacityDayOfTheWeek(weekday, null, null,
                                                            _numberOfWorkStationsSelected, _isCapacityDistributed));
            }
            _OKCommand = new DelegateCommand(OK);
            _CancelCommand = new DelegateCommand(Cancel);
        }

        public bool IsConfigFixedDay => _setCapacityArgs.IsConfigFixedDay;

        public IList<SetCapacityDayOfTheWeek> Capacities
        {
            get { return _capacities; }
        }

        public bool IsCapacityDistributed
        {
            get { return _isCapacityDistributed; }
            set
            {
                // Set returns true only when the value actually changes, so the rows are updated
                // only on a real toggle.
                if (Set(ref _isCapacityDistributed, value, "IsCapacityDistributed"))
                {
                    foreach (SetCapacityDayOfTheWeek capacity in _capacities)
                    {
                        capacity.IsCapacityDistributed = value;
                    }
                }
            }
        }

        public IList<WorkStation> SelectedWorkStations => _setCapacityArgs.SelectedWorkStations;

        public bool IsWorkStationSelected => _setCapacityArgs.IsWorkStationSelected;

        public int NumberOfWorkStationsSelected
        {
            get { return _numberOfWorkStationsSelected; }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { Set(ref _endDate, value, "EndDate"); }
        }

        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { Set(ref _beginDate, value, "BeginDate"); }
        }

        public DelegateCommand OKCommand
        {
            get { return _OKCommand; }
        }

        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand; }
        }

        private void Cancel()
        {
            OnRequestClose();
        }

        public override IList<BrokenRule> Validate()
        {
            IList<BrokenRule> brokenRules = base.Validate();

            // The capacity check runs only when the base rules pass. If all seven rows have
            // neither capacity, one broken rule is added.
            if (brokenRules.Count == 0)
            {
                if (!CheckCapacityChange(_capacities))
                {
                    brokenRules.Add(new BrokenRule(Resource.CapacitiesValidationError));
                }
            }

            return brokenRules;
        }

        private void OK()
        {
            string errorMsg = string.Empty;


            // Date errors are shown as information and stop OK before the capacity validation
            // runs.
            if (!IsBeginDateAndEndDateValidForSetCapacities(_beginDate, _endDate, ref errorMsg))
            {
                MessageBoxEx.ShowInformationMessage(errorMsg);
                return;
            }

            IList<BrokenRule> brokenRules = Validate();
            if (brokenRules.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(Resource.CommonValidationErrorMessage, brokenRules);
                return;
            }
            OnRequestClose(true);

            // Each row gives either DistributedCapacity or TotalCapacity, chosen by the
            // dialog-wide flag, and the other value is ignored.
            for (int i = 0; i < _capacities.Count; i++)
            {
                if (_isCapacityDistributed)
                {
                    _setCapacityArgs.DayCapacities[i] = _capacities[i].DistributedCapacity;
                }
                else
                {
                    _setCapacityArgs.DayCapacities[i] = _capacities[i].TotalCapacity;
                }
            }

            _setCapacityArgs.StartDate = _beginDate;
            _setCapacityArgs.EndDate = _endDate;
        }

        /// <summary>
        /// Returns true if any row has either value; an empty list gives false.
        /// </summary>
        private bool CheckCapacityChange(IList<SetCapacityDayOfTheWeek> Cap)
        {
            return Cap.Any(x => x.TotalCapacity.HasValue || x.DistributedCapacity.HasValue);
        }

        /// <summary>
        ///   Check endDate and beginDate to see if valid for SetCapacities
        /// </summary>
        /// <param name="beginDate">selected date</param>
        /// <param name="endDate">selected date</param>
        /// <param name="errorMsg">error message</param>
        /// <returns>true: if valid;false: if invalid</returns>
        private bool IsBeginDateAndEndDateValidForSetCapacities(DateTime beginDate, DateTime endDate, ref string errorMsg)
        {
            bool isValidateSuccessful = true;

            // Only the date parts are compared, so times of day are ignored and equal dates pass.
            if (endDate.Date < beginDate.Date)
            {
                errorMsg = string.Concat(errorMsg, string.Format("\n{0}\n", LormeNix.Administration.Resources.Resource.WorkStationCapacity_SetCapacitiesEndDateMustGreaterThanOrEqualBeginDateMsg));
                isValidateSuccessful = false;
            }

            // An end date exactly five years after the begin date passes, and one day later fails.
            // Both messages can be appended, each wrapped in newlines.
            if (endDate.Date > beginDate.AddYears(5).Date)
            {
                errorMsg = string.Concat(errorMsg, string.Format("\n{0}\n", LormeNix.Administration.Resources.Resource.WorkStationCapacity_SetCapacitiesEndDateMustWithin5YearsMsg));
                isValidateSuccessful = false;
            }

            return isValidateSuccessful;
        }

    }
}
