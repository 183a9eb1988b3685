/*
 * Backs the trip vehicle configuration tab by keeping the vehicles of one TripVehicleType in an
 * editable collection and tracking the selected vehicle as the model the base class saves or
 * deletes. It also offers commands to add a vehicle and to switch type. Both commands call
 * CancelChanges first, and a true result aborts the action, so pending edits are dealt with before
 * anything is reloaded or added. Vehicles come from the trip vehicle manager as clones, and the
 * list is rebuilt in place with Clear and AddRange, so the same collection instance stays bound.
 * The list of years is built once, at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessLogic.Trips;
using LormeNix.ProjectManagement.BusinessManagers.Trips;
using Prism.Commands;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class TripBuilderConfigurationViewModel : DeletableBaseViewModel, IAdminLockable
    {
		/// <summary>
		/// Exclusive lower bound for the years list: the loop in GetVehicleYearsToChooseFrom only
		/// runs while the year is greater than this value.
		/// </summary>
		private const short _firstYearAvailableForVehicles = 1900;
		private readonly AdminLockingInfo _lockingInfo;
		private EntityCollection<TripVehicle> _vehicles;
		private TripVehicle _selectedVehicle;
		private TripVehicleType _selectedVehiclesType;
		private ListCollectionView _allVehicleTypes;
		private readonly DelegateCommand _newVehicleCommand;
		private readonly DelegateCommand<TripVehicleType?> _selectedVehicleTypeChangedCommand;
		private readonly List<short> _yearsToChooseFrom;
		private bool _isNameFocused;
		
		public TripBuilderConfigurationViewModel(SavableViewModelDependencies dependencies) : base(dependencies)
		{
			_lockingInfo = new AdminLockingInfo(AdminLockingInfo.TripBuilderConfigLockingId);
            _newVehicleCommand = new DelegateCommand(NewVehicle);
            _selectedVehicleTypeChangedCommand = new DelegateCommand<TripVehicleType?>(SelectedVehicleTypeChanged);

            // The type list holds every value of the enum, and the initial vehicles are loaded for
            // the first value that Enum.GetValues returns.
            var availableEquipmentTypes = Enum.GetValues(typeof(TripVehicleType)).Cast<TripVehicleType>().ToList();
            _allVehicleTypes = new ListCollectionView(availableEquipmentTypes);
            _vehicles = new EntityCollection<TripVehicle>(GetVehicles(availableEquipmentTypes.First()));
            _yearsToChooseFrom = GetVehicleYearsToChooseFrom();
		}

        public EntityCollection<TripVehicle> Vehicles
        {
            get { return _vehicles; }
            set { Set(ref _vehicles, value, "Vehicles"); }
        }

        public TripVehicle SelectedVehicle
        {
            get { return _selectedVehicle; }
            set
            {
                Set(ref _selectedVehicle, value, "SelectedVehicle");
                // VehicleIsSelected is derived from the selection, so its change is raised here;
                // without this, bindings on it would go stale.
                OnPropertyChanged(() => VehicleIsSelected);
            }
        }

        public ListCollectionView AllVehicleTypes
        {
            get { return _allVehicleTypes; }
            set { Set(ref _allVehicleTypes, value, "AllVehicleTypes"); }
        }

        public ICommand NewVehicleCommand
        {
            get { return _newVehicleCommand; }
        }

        public ICommand SelectedVehicleTypeChangedCommand
        {
            get { return _selectedVehicleTypeChangedCommand; }
        }

        public bool VehicleIsSelected
        {
            get { return SelectedVehicle != null; }
        }

        public TripVehicleType SelectedVehiclesType
        {
            get { return _selectedVehiclesType; }
            set { Set(ref _selectedVehiclesType, value, "SelectedVehiclesType"); }
        }

        public List<short> YearsToChooseFrom => _yearsToChooseFrom;

        public bool IsNameFocused
        {
            get { return _isNameFocused;}
            set { Set (ref _isNameFocused, value, "IsNameFocused"); }
        }

        /// <summary>
        /// Reloads the current type's vehicles into the same collection; unlike ChangeVehicleType,
        /// it leaves SelectedVehicle as it is.
        /// </summary>
        public void Refresh()
        {
            _vehicles.Clear();
            _vehicles.AddRange(GetVehicles(SelectedVehiclesType));
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;

        /// <summary>
        /// The selected vehicle is the model the base class works on, so this returns null when
        /// nothing is selected.
        /// </summary>
        protected override object GetModel()
        {
            return SelectedVehicle;
        }

	    public override void DiscardChanges()
	    {
		    // In AddNew the selected vehicle is the unsaved one created by NewVehicle, so
		    // discarding removes it from the list instead of reverting it; modes other than AddNew
		    // and Edit do nothing.
		    if (Mode == Mode.AddNew)
		    {
			    RemoveVehicle(SelectedVehicle);
		    }
		    else if (Mode == Mode.Edit)
		    {
			    base.DiscardChanges();
		    }
	    }

		protected override void PostDelete(ResultInfo resultInfo)
		{
			// Only a delete that succeeded removes the vehicle locally; HasChanges is then cleared
			// because edits to the deleted vehicle no longer apply.
			if (SelectedVehicle != null && !resultInfo.HasError)
			{
				RemoveVehicle(SelectedVehicle);

                HasChanges = false;
			}
		}

        private void SelectedVehicleTypeChanged(TripVehicleType? tripVehicleType)
        {
            // Ignores a null argument and a repeat of the type already loaded.
            if (tripVehicleType.HasValue && _selectedVehiclesType != tripVehicleType)
            {
                if (CancelChanges())
                {
                    // Moves the type list's current item back to the old type, so the selector
                    // still shows the type whose vehicles are loaded.
                    _allVehicleTypes.MoveCurrentTo(_selectedVehiclesType);
                    return;
                }

                ChangeVehicleType(tripVehicleType.Value);
            }
        }

        private void NewVehicle()
        {
            if (CancelChanges())
            {
                return;
            }

            // Mode is set to AddNew before the vehicle is added, so that DiscardChanges removes
            // this vehicle instead of reverting it.
            Mode = Mode.AddNew;

            var newVehicle = TripVehiclesBC.CreateNewTripVehicle(SelectedVehiclesType);
            _vehicles.Add(newVehicle);
            SelectedVehicle = newVehicle;
            HasChanges = true;
            IsNameFocused = true;
            // Bound buttons re-query whether delete and new can run, now that an unsaved vehicle
            // is selected.
            _deleteCommand.RaiseCanExecuteChanged();
            _newVehicleCommand.RaiseCanExecuteChanged();
        }

        private void RemoveVehicle(TripVehicle selectedVehicle)
        {
            if (selectedVehicle != null)
            {
                var currentIndex = _vehicles.IndexOf(selectedVehicle);
                _vehicles.Remove(selectedVehicle);
                
                // After removal the index points at the next vehicle; if the last vehicle was
                // removed, the index equals Count and steps back one. For example, removing index
                // 2 of 3 leaves Count 2 and selects index 1, while removing the only vehicle
                // leaves the list empty and selects null.
                if (currentIndex == _vehicles.Count)
                {
                    currentIndex--;
                }

                SelectedVehicle = _vehicles.Any() ? _vehicles[currentIndex] : null;
                Mode = Mode.Edit;
                _deleteCommand.RaiseCanExecuteChanged();
            }
        }

        private List<TripVehicle> GetVehicles(TripVehicleType vehicleType)
        {
            // Each vehicle the manager returns is passed through Clone, and the view edits those
            // clones rather than the manager's instances.
            return new List<TripVehicle>(ManagerBCMapper.Instance.GetManagerBC<TripVehicleManagerBC, TripVehicle>().GetTripVehiclesByType(vehicleType).Select(v => (TripVehicle)v.Clone()));
        }

        private void ChangeVehicleType(TripVehicleType type)
        {
            SelectedVehiclesType = type;
            Vehicles.Clear();
            Vehicles.AddRange(GetVehicles(SelectedVehiclesType));
            // The selection is cleared because the previous vehicle belonged to the old type's
            // list.
            SelectedVehicle = null;
        }

        private List<short> GetVehicleYearsToChooseFrom()
        {
            var yearsToChooseFrom = new List<short>();
            // The list starts with a 0 entry and then counts down from next year: with current UTC
            // year Y it holds 0, Y+1, Y, and so on down to 1901.
            yearsToChooseFrom.Add(0);

            var current = DateTime.UtcNow;
            for (var i = (short) (current.Year + 1); i > _firstYearAvailableForVehicles; i--)
            {
                yearsToChooseFrom.Add(i);
            }

            return yearsToChooseFrom;
        }
    }
}
