/*
 * View model for a trip-creation dialog: it holds the trip being created and the lists of drivers,
 * trucks and trailers that callers fill in for the view to offer. Three commands close the dialog
 * through the base class's OnRequestClose. OK closes with a true result only when validation
 * reports no broken rules. Cancel and the window's close button both close with a false result.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Scheduling.UI.Dialogs
{
    public class CreateNewTripWindowViewModel : ValidatableViewModel
    {
        private Trip _newTrip;
        private List<TripVehicle> _availableTrucks;
        private List<Employee> _availableDrivers;
        private List<TripVehicle> _availableTrailers;

        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _xButtonClickedCommand;
        private readonly DelegateCommand _okCommand;

        public CreateNewTripWindowViewModel()
        {
            _cancelCommand = new DelegateCommand(Cancel);
            _okCommand = new DelegateCommand(Ok);
            _xButtonClickedCommand = new DelegateCommand(XButtonClicked);
        }

        public Trip NewTrip
        {
            get => _newTrip;
            set => _newTrip = value;
        }

        public List<Employee> AvailableDrivers
        {
            get => _availableDrivers;
            set => Set(ref _availableDrivers, value);
        }

        public List<TripVehicle> AvailableTrucks
        {
            get => _availableTrucks;
            set => Set(ref _availableTrucks, value);
        }

        public List<TripVehicle> AvailableTrailers
        {
            get => _availableTrailers;
            set => Set(ref _availableTrailers, value);
        }

        public DelegateCommand CancelCommand => _cancelCommand;
        public DelegateCommand XButtonClickedCommand => _xButtonClickedCommand;
        public DelegateCommand OkCommand => _okCommand;

        private void Ok()
        {
            // Validate comes from the base class, and a null or empty rule list counts as valid;
            // with any broken rule the dialog stays open and nothing else happens here.
            IList<BrokenRule> brokenRules = Validate();
            if (brokenRules == null || brokenRules.Count == 0)
            {
                OnRequestClose(true);
            }
        }

        private void Cancel()
        {
            OnRequestClose(false);
        }

        /// <summary>
        /// The window's close button is handled exactly like Cancel, so it closes with a false
        /// result.
        /// </summary>
        private void XButtonClicked()
        {
            Cancel();
        }
    }
}
