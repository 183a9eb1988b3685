/*
 * View model for a dialog that edits which work stations belong to a facility calendar and in what
 * order. Initialize loads the calendar, the facility and the list of work stations that could be
 * added, saves a copy of the calendar's current stations, and wraps both lists in filtered views.
 * Add, Remove and the move commands change the calendar's WorkStationCollection and
 * _availableWorkStations directly. Apply makes the live collection the new saved copy, Cancel
 * restores the live collection from that copy, and OK applies and then closes. Initialize must run
 * with a non-null calendar before any command, because the commands use _facilityCalendar without
 * a null check.
 */
using Prism.Commands;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using Resource = LormeNix.Administration.Resources.Resource;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Class contains the logic for the Add Remove WorkStation ribbon window.
    /// </summary>
    public class AddRemoveWorkStationRibbonWindowViewModel : EmptyViewModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets the value of the currently selected available work station property.
        /// </summary>        
        public WorkStation SelectedAvailableWorkStation
        {
            get { return _selectedAvailableWorkStation; }
            set { SetObject(ref _selectedAvailableWorkStation, value, "SelectedAvailableWorkStation"); }
        }

        /// <summary>
        /// Gets or sets the value of the currently selected facility's work station property.
        /// </summary>        
        public WorkStation SelectedCurrentWorkStation
        {
            get { return _selectedCurrentWorkStation; }
            set
            {
                // Changing the selection changes the index that CanMoveUp and CanMoveDown test, so
                // both move commands are asked to re-query their state right after the value is
                // stored.
                SetObject(ref _selectedCurrentWorkStation, value, "SelectedCurrentWorkStation");
                UpdateCommands();
            }
        }

        /// <summary>
        /// Gets or sets the value of the facilty's work station property.
        /// </summary>        
        public ListCollectionView CurrentWorkStationsView
        {
            get { return _currentWorkStationsView; }
            private set
            {
                _currentWorkStationsView = value;
                OnPropertyChanged("CurrentWorkStationsView");
            }
        }

        /// <summary>
        /// Gets or sets the value of the available work stations property.
        /// </summary>        
        public ListCollectionView AvailableWorkStationsView
        {
            get { return _availableWorkStationsView; }
            private set { SetObject(ref _availableWorkStationsView, value, "AvailableWorkStationsView"); }
        }

        /// <summary>
        /// Gets or sets the value of the available work station's collection property.
        /// </summary>        
        public EntityCollection<WorkStation> AvailableWorkStations
        {
            get { return _availableWorkStations; }
        }

        /// <summary>
        /// Gets or sets the value of the work station before changes are made to the available work station's collection property.
        /// </summary>        
        public EntityCollection<WorkStation> OriginalWorkStations
        {
            get { return _originalWorkStations; }
            private set { SetObject(ref _originalWorkStations, value, "OriginalWorkStations"); }
        }

        /// <summary>
        /// Gets or sets the value of the select calendar property.
        /// </summary>        
        public Calendar Calendar
        {
            get { return _calendar; }
            private set { SetObject(ref _calendar, value, "Calendar"); }
        }

        /// <summary>
        /// Gets or sets the value of the facility calendar property.
        /// </summary>        
        public FacilityCalendar FacilityCalendar
        {
            get { return _facilityCalendar; }
            private set { SetObject(ref _facilityCalendar, value, "FacilityCalendar"); }
        }

        /// <summary>
        /// Gets the value of the OKCommand property.
        /// </summary>             
        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        /// <summary>
        /// Gets the value of the CancelCommand property.
        /// </summary>        
        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <summary>
        /// Gets the value of the ApplyCommand property.
        /// </summary>       
        public ICommand ApplyCommand
        {
            get { return _applyCommand; }
        }

        /// <summary>
        /// Gets the value of the MoveDown property.
        /// </summary>
        public ICommand MoveDownCommand
        {
            get
            {
                return _moveDownCommand;
            }
        }

        /// <summary>
        /// Gets the value of the MoveUp property.
        /// </summary>
        public ICommand MoveUpCommand
        {
            get
            {
                return _moveUpCommand;
            }
        }

        /// <summary>
        /// Gets the value of the AddCommand property.
        /// </summary>
        public DelegateCommand<object> AddCommand
        {
            get
            {
                return _addCommand;
            }
        }

        /// <summary>
        /// Gets the value of the RemoveCommand property.
        /// </summary>
        public DelegateCommand<object> RemoveCommand
        {
            get
            {
                return _removeCommand;
            }
        }
        #endregion

        #region Data Members

        private Facility _facility;
        private Calendar _calendar;
        private FacilityCalendar _facilityCalendar;

        private ListCollectionView _availableWorkStationsView;
        private ListCollectionView _currentWorkStationsView;
        /// <summary>
        /// Readonly, so its instance never changes: RefreshAvailableWorkStations clears and refills
        /// it, and Add and Remove edit it in place.
        /// </summary>
        private readonly EntityCollection<WorkStation> _availableWorkStations = new EntityCollection<WorkStation>();
        /// <summary>
        /// Saved copy of the calendar's work stations, taken in Initialize and replaced on each
        /// Apply. Cancel copies it back into the live collection.
        /// </summary>
        private EntityCollection<WorkStation> _originalWorkStations;

        private WorkStation _selectedCurrentWorkStation;
        private WorkStation _selectedAvailableWorkStation;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _applyCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _moveUpCommand;
        private readonly DelegateCommand _moveDownCommand;
        private readonly DelegateCommand<object> _addCommand;
        private readonly DelegateCommand<object> _removeCommand;
        /// <summary>
        /// Index offsets passed to Swap: -1 moves the selected station one place toward the start
        /// of the list, and +1 moves it one place toward the end.
        /// </summary>
        private const int MoveUp = -1;
        private const int MoveDown = 1;
        /// <summary>
        /// Set to true only by Apply and passed on when the window closes. Cancel after an earlier
        /// Apply therefore still closes with true.
        /// </summary>
        private bool _dialogResult;


        #endregion

        #region Constructor

        /// <summary>
        /// Instantiates a new instance of the class
        /// </summary>        
        public AddRemoveWorkStationRibbonWindowViewModel()
        {
            _okCommand = new DelegateCommand(OK);
            _applyCommand = new DelegateCommand(Apply);
            _cancelCommand = new DelegateCommand(Cancel);
            // Only the move commands have CanExecute predicates. UpdateCommands makes them
            // re-query whenever the selection or the list changes.
            _moveUpCommand = new DelegateCommand(MoveWorkStationUp, CanMoveUp);
            _moveDownCommand = new DelegateCommand(MoveWorkStationDown, CanMoveDown);
            // Add and Remove take the selected items as an IList parameter, so several stations
            // can move in one call.
            _addCommand = new DelegateCommand<object>(AddWorkStationIntoFacilityCalendar);
            _removeCommand = new DelegateCommand<object>(RemoveWorkstationFromFacilityCalendar);
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Initializes with facilityCalendar.
        /// </summary>
        /// <param name="facilityCalendar"></param>
        public void Initialize(FacilityCalendar facilityCalendar)
        {
            _facilityCalendar = facilityCalendar;
            // With a null calendar nothing else is loaded, and the views and saved copy stay null.
            if (_facilityCalendar != null)
            {
                // The calendar entity is looked up by id in the shared entity cache, and the
                // facility is fetched through its manager.
                _calendar = EntityCacheFactory.Instance.GetCache<Calendar>().GetValue(_facilityCalendar.CalendarId);
                RootEntityManagerBC<Facility, FacilityManagerBC> facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
                _facility = facilityManagerBC.Get(_facilityCalendar.FacilitiesId);

                // Must come after _facility is assigned, because RefreshAvailableWorkStations
                // returns without doing anything while the facility is null.
                RefreshAvailableWorkStations();
                // The copy is taken before any edits so that Cancel can restore the state the
                // dialog opened with.
                _originalWorkStations = new EntityCollection<WorkStation>(_facilityCalendar.WorkStationCollection);

                // The view wraps the live collection itself, so every Add, Remove and Move on
                // WorkStationCollection shows up in it at once.
                _currentWorkStationsView = new ListCollectionView(_facilityCalendar.WorkStationCollection);
                CurrentWorkStationsView.Filter = IsDummyWorkStation;
                // When the view's current item changes, the move commands re-check whether the new
                // position can move up or down.
                _currentWorkStationsView.CurrentChanged += CurrentWorkStationsViewChanged;

                // Starts the dialog with the first visible item of each list selected, if that
                // list has one.
                if (_currentWorkStationsView.Count > 0)
                {
                    CurrentWorkStationsView.MoveCurrentToFirst();
                    SelectedCurrentWorkStation = CurrentWorkStationsView.CurrentItem as WorkStation;
                }

                if (_availableWorkStationsView.Count > 0)
                {
                    AvailableWorkStationsView.MoveCurrentToFirst();
                    SelectedAvailableWorkStation = AvailableWorkStationsView.CurrentItem as WorkStation;
                }

                UpdateCommands();
            }
        }

        private void CurrentWorkStationsViewChanged(object sender, EventArgs e)
        {
            UpdateCommands();
        }

        /// <summary>
        /// Rebuilds the list of stations that can be added. It clears the existing collection and
        /// refills it, then builds a new view over it.
        /// </summary>
        private void RefreshAvailableWorkStations()
        {
            if (_facilityCalendar == null || _facility == null)
            {
                return;
            }

            // Work stations already in the work center
            var existingIds = _facilityCalendar.WorkStationCollection.Select(item => item.Id);

            // Work stations already attached to the facility
            var facilityExistingIds = _facility.FacilityWorkStations.Where(fws => fws.InUse).Select(fws => fws.WorkStationID);

            AvailableWorkStations.Clear();
            // Example: an active station whose facility link has InUse set, and which is not on
            // the calendar, is added. If the same station is already on the calendar, or its link
            // is not in use, it is skipped.
            foreach (var item in ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>().GetAllItems())
            {
                // Allow active work stations that are associated with the facility to be added to the work center
                if (!existingIds.Contains(item.Id) && item.IsActive && facilityExistingIds.Contains(item.Id))
                {
                    AvailableWorkStations.Add(item);
                }
            }

            // A new view is built on each refresh. The property setter then notifies bindings so
            // they switch to the new view.
            AvailableWorkStationsView = new ListCollectionView(_availableWorkStations);
            AvailableWorkStationsView.Filter = IsDummyWorkStation;
            AvailableWorkStationsView.MoveCurrentToFirst();
        }

        /// <summary>
        /// Filter for both views. It returns true for stations to show, which are active and not
        /// system-defined. It returns false for anything else, including items that are not
        /// WorkStation instances.
        /// </summary>
        private bool IsDummyWorkStation(object value)
        {
            var workStation = value as WorkStation;
            if (workStation == null || workStation.IsSystemDefined || !workStation.IsActive)
                return false;
            return true;
        }

        private void Cancel()
        {
            // Clearing and re-adding puts the entries of the saved copy, and their order, back
            // into the live collection that the current view is bound to.
            _facilityCalendar.WorkStationCollection.Clear();
            _facilityCalendar.WorkStationCollection.AddRange(_originalWorkStations);

            CloseWindow();
        }

        private void OK()
        {
            // Apply runs first, so OK always closes with a dialog result of true.
            Apply();
            CloseWindow();
        }

        private void Apply()
        {
            // Nothing is saved here. The calendar's collection was already changed in place by the
            // other commands. This only moves the restore point that Cancel goes back to.
            _originalWorkStations.Clear();
            _originalWorkStations.AddRange(_facilityCalendar.WorkStationCollection);

            _dialogResult = true;
        }

        private void CloseWindow()
        {
            OnRequestClose(_dialogResult);
        }

        private void AddWorkStationIntoFacilityCalendar(object parameter)
        {
            var selectedItems = parameter as IList;
            // An empty or missing selection does nothing. Each item is cast to WorkStation in the
            // loops, so an item of another type would throw there.
            if (selectedItems == null || selectedItems.Count == 0)
                return;

            // The selected stations are copied first and removed from _availableWorkStations in a
            // second loop. This keeps the parameter list from being enumerated while the available
            // collection changes.
            var workStations = new List<WorkStation>();

            foreach (WorkStation item in selectedItems)
            {
                _facilityCalendar.WorkStationCollection.Add(item);
                workStations.Add(item);
            }

            foreach (WorkStation workStation in workStations)
            {
                _availableWorkStations.Remove(workStation);
            }

            // Added stations are appended, so moving the current item to the end selects the last
            // one added.
            CurrentWorkStationsView.MoveCurrentToLast();
            UpdateCommands();
        }

        private void RemoveWorkstationFromFacilityCalendar(object parameter)
        {
            var workStations = parameter as IList;

            if (workStations == null || workStations.Count == 0)
                return;

            // Asks about each station the manager reports as in use. The first No returns before
            // any station is moved, so the removal is all or nothing.
            foreach (WorkStation workStation in workStations)
            {
                var brokenRule = ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>()
                    .CheckWorkStationInUse(workStation).FirstOrDefault();

                // Only the ItemCannotBeDeleted rule triggers the question. Any other broken rule
                // lets the station be removed without asking.
                if (brokenRule != null && brokenRule.MessageOrMessageID == BrokenRuleKeys.ItemCannotBeDeleted)
                {
                    if (MessageBoxEx.ShowQuestionMessage(string.Format(Resource.WorkStation_RemoveConfirmMsg, workStation.Name), MessageBoxEx.MessageBoxExButton.YesNo) !=
                        MessageBoxEx.ResultValue.Yes)
                    {
                        return;
                    }
                }
            }

            var availableWorkstationsToRemove = new List<WorkStation>();

            var selectLast = false;

            foreach (WorkStation item in workStations)
            {
                // Overwritten on each pass, so only the last item in the parameter list counts.
                // Example: removing [A, C] from [A, B, C] gives true because C is last, but
                // removing [C, A] gives false.
                selectLast = _facilityCalendar.WorkStationCollection.IndexOf(item) == _facilityCalendar.WorkStationCollection.Count - 1;

                _availableWorkStations.Add(item);
                // Each removed station goes back to the available list and becomes the current
                // item there.
                AvailableWorkStationsView.MoveCurrentTo(item);

                availableWorkstationsToRemove.Add(item);
            }

            // As in Add, removal is done in a separate loop after the parameter list has been
            // fully enumerated.
            foreach (WorkStation workStation in availableWorkstationsToRemove)
            {
                _facilityCalendar.WorkStationCollection.Remove(workStation);
            }


            if (selectLast)
            {
                // After the last station is removed, the selection moves to the new last item of
                // the current view.
                CurrentWorkStationsView.MoveCurrentToLast();
            }

            UpdateCommands();
        }

        /// <summary>
        /// Moves the selected station by step places in the calendar's collection and keeps the
        /// view selection on it. Example with [A, B, C], C selected and step -1: oldIndex is 2, the
        /// target is 1 and the view index is 1. Move gives [A, C, B], and position 1 is C.
        /// </summary>
        private void Swap(int step)
        {
            if ((_facilityCalendar.WorkStationCollection == null) || (SelectedCurrentWorkStation == null))
            {
                return;
            }
            int oldIndex = _facilityCalendar.WorkStationCollection.IndexOf(SelectedCurrentWorkStation);
            int intermediateIndex = oldIndex + step;
            int viewMoveToValue = CurrentWorkStationsView.IndexOf(SelectedCurrentWorkStation) + step;
            // The target is checked against both the collection and the filtered view, because the
            // view can hold fewer items than the collection. An out-of-range target in either one
            // does nothing.
            if (intermediateIndex < 0 || intermediateIndex > _facilityCalendar.WorkStationCollection.Count - 1 || viewMoveToValue < 0 || viewMoveToValue > CurrentWorkStationsView.Count - 1)
            {
                return;
            }

            _facilityCalendar.WorkStationCollection.Move(oldIndex, intermediateIndex);
            CurrentWorkStationsView.MoveCurrentToPosition(viewMoveToValue);
            UpdateCommands();
        }

        /// <summary>
        /// Uses the index in the filtered view, not in the collection, so a station that is first
        /// among the visible items cannot move up.
        /// </summary>
        private bool CanMoveUp()
        {
            return (CurrentWorkStationsView != null && SelectedCurrentWorkStation != null && CurrentWorkStationsView.IndexOf(SelectedCurrentWorkStation) > 0);
        }

        private bool CanMoveDown()
        {
            return (CurrentWorkStationsView != null && SelectedCurrentWorkStation != null && CurrentWorkStationsView.IndexOf(SelectedCurrentWorkStation) < CurrentWorkStationsView.Count - 1);
        }

        private void MoveWorkStationUp()
        {
            Swap(MoveUp);
        }

        private void MoveWorkStationDown()
        {
            Swap(MoveDown);
        }

        /// <summary>
        /// Raises CanExecuteChanged so that controls bound to the move commands call CanMoveUp and
        /// CanMoveDown again.
        /// </summary>
        private void UpdateCommands()
        {
            _moveDownCommand.RaiseCanExecuteChanged();
            _moveUpCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
