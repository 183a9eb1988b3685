/*
 * Presents the scheduling units of the controller's cloned selected entity as grid rows, each
 * pairing a unit with the facility calendar its CalendarID points to. UpdateSchedulingUnitWrappers
 * rebuilds the rows from scratch. It runs after a pricing change from this shell's item list or
 * price service, after a structure import or removal, and, through RefreshSchedulingUnits, after a
 * successful save or the refresh command. Two commands let the view override the selected row's
 * size or recalculate a row whose estimated value was edited. The save handler and event
 * subscriptions made in the constructor stay in place until Cleanup removes them.
 */
namespace LormeNix.Projects.UI.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using Prism.Commands;
    using Prism.Events;

    using LormeNix.Infrastructure.Entity;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Utilities.Comparers;

    using Events;
    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.Scheduling;
    using LormeNix.Administration.BusinessManagers.Scheduling;
    using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
    using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
    using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.Projects.UI.Shared.ItemList;
    using LormeNix.Projects.UI.Services;

    using LormeNix.Common.UI.Events;

    public class SchedulingDetailsGridUCViewModel : EmptyViewModel, IChangeable, ICleanupable
    {
        #region Private member fields

        // Constructor injected dependencies
        private readonly Guid _facilityId;
        private readonly IProjectsController _controller;
        private readonly ICalendarManagerBC _calendarManagerBC;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Clone taken once in the constructor; every rebuild and recalculation works on this same
        /// instance, so a later change of selection in the controller is not seen here.
        /// </summary>
        private readonly ITrackableEntity _trackableEntity;

        // Commands
        private readonly DelegateCommand _overrideSchedulingUnitCommand;
        private readonly DelegateCommand _refreshCommand;
        private readonly ICommand _updateEstimatedValueCommand;

        // Subscription to Events
        private readonly SubscriptionToken _pricingChangedEventToken;

        // Internal dependencies
        private readonly IntelligentStringComparer _calendarNameComparer = new IntelligentStringComparer();

        // Properties
        private readonly ObservableCollection<SchedulingUnitWrapper> _schedulingUnitWrappers = new ObservableCollection<SchedulingUnitWrapper>();
        private SchedulingUnitWrapper _selectedSchedulingUnitWrapper;

        #endregion 

        public SchedulingDetailsGridUCViewModel(IEventAggregator eventAggregator, IProjectsController controller, ICalendarManagerBC calendarManagerBC)
        {
            _overrideSchedulingUnitCommand = new DelegateCommand(OverrideSchedulingUnit);
            _refreshCommand = new DelegateCommand(RefreshSchedulingUnits);
            // Generic over object so the view can pass the edited row as the command parameter;
            // anything that is not a SchedulingUnitWrapper is ignored by the handler.
            _updateEstimatedValueCommand = new DelegateCommand<object>(OnEstimatedValueChanged);

            _eventAggregator = eventAggregator;
            _controller = controller;
            _calendarManagerBC = calendarManagerBC;
            // These casts throw InvalidCastException if the controller is not an
            // ISelectionContainer, its entity is not an ITrackableEntity, or the project's
            // facility is not an Organization.
            _trackableEntity = (ITrackableEntity)((ISelectionContainer)_controller).ClonedSelectedEntity;
            _facilityId = ((Organization)_controller.CachedCurrentProject.Facility).Id;

            _controller.CurrentLevelSaved += CurrentLevelSaved;
            // The filter keeps only events for this shell that were sent by an
            // ItemListTabViewModel or a PriceService; passing false for
            // keepSubscriberReferenceAlive makes Prism hold the handler weakly, and the token is
            // kept so Cleanup can unsubscribe it.
            _pricingChangedEventToken =
                _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(OnPricingChanged, ThreadOption.UIThread, false, args => args.ShellId == _controller.ShellId && (args.Sender is ItemListTabViewModel || args.Sender is PriceService));

            // A null filter means structure imports and removals from any shell trigger a rebuild
            // here.
            _eventAggregator.GetEvent<StructureImportedModelEvent>().Subscribe(HandleStructureImportedOrRemovedEvent, ThreadOption.UIThread, false, null);
            _eventAggregator.GetEvent<StructureRemovedModelEvent>().Subscribe(HandleStructureImportedOrRemovedEvent, ThreadOption.UIThread, false, null);
        }

        #region Public Properties and Commands

        /// <summary>
        /// Scheduling Unit List - Combination of scheduling unit and calendar.
        /// </summary>
        public ObservableCollection<SchedulingUnitWrapper> SchedulingUnitWrappers
        {
            get { return _schedulingUnitWrappers; }
        }

        /// <summary>
        /// Selected row of scheduling wrapper item.
        /// </summary>
        public SchedulingUnitWrapper SelectedSchedulingUnitWrapper
        {
            get { return _selectedSchedulingUnitWrapper; }
            set { Set(ref _selectedSchedulingUnitWrapper, value); }
        }

        /// <summary>
        /// Command to override scheduling unit.
        /// </summary>
        public ICommand OverrideSchedulingUnitCommand
        {
            get { return _overrideSchedulingUnitCommand; }
        }

        /// <summary>
        /// Command to Refresh the Module.
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return _refreshCommand; }
        }

        /// <summary>
        /// Command for updating estimated value of scheduling unit.
        /// </summary>
        public ICommand UpdateEstimatedValueCommand
        {
            get { return _updateEstimatedValueCommand; }
        }

        #endregion

        #region IChangeable Implementation

        public bool HasChanges
        {
            // Reading always yields false; setting true publishes DataChangedEvent tagged with
            // this shell's id, while setting false does nothing.
            get { return false; }
            set
            {
                if (value)
                {
                    _eventAggregator.GetEvent<DataChangedEvent>()
                                    .Publish(new DataChangedEventArgs(this, null, _controller.ShellId));
                }
            }
        }

        #endregion

        /// <summary>
        /// Loads the facility's calendars for the entity's business object type, sorts the units by
        /// their calendar's name with the intelligent comparer, and adds one row per unit whose
        /// calendar was found. For example, units on calendars "B", "A" and an unknown id give rows
        /// A then B; the unknown one sorts under an empty name and is then dropped.
        /// </summary>
        public void UpdateSchedulingUnitWrappers()
        {
            if (_schedulingUnitWrappers != null)
            {
                IEnumerable<CalendarModel> calendarModels = _calendarManagerBC.GetCalendarsCollectionForFacility(_facilityId, _trackableEntity.BusinessObjectType, false);
                // Clearing the same bound collection, rather than replacing it, keeps the grid's
                // binding intact and stops repeated calls from duplicating rows.
                _schedulingUnitWrappers.Clear();
                foreach (SchedulingUnit schedulingUnit in _trackableEntity.SchedulingUnitsCollection.OrderBy(item =>
                {
                    CalendarModel calendarModel = calendarModels.FirstOrDefault(c => c.CalendarId == item.CalendarID);
                    return calendarModel == null ? string.Empty : calendarModel.CalendarName;
                }, _calendarNameComparer))
                {
                    CalendarModel calendarModel = calendarModels.FirstOrDefault(c => c.CalendarId == schedulingUnit.CalendarID);
                    if (calendarModel != null)
                    {
                        _schedulingUnitWrappers.Add(new SchedulingUnitWrapper { CalendarModel = calendarModel, SchedulingUnit = schedulingUnit });
                    }
                }
            }
        }
       #region ICleanupable Implementation

        public void Cleanup()
        {
            _controller.CurrentLevelSaved -= CurrentLevelSaved;
            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedEventToken);
            _eventAggregator.GetEvent<StructureImportedModelEvent>().Unsubscribe(HandleStructureImportedOrRemovedEvent);
            _eventAggregator.GetEvent<StructureRemovedModelEvent>().Unsubscribe(HandleStructureImportedOrRemovedEvent);
        }

        #endregion

        #region Eventhandlers

        /// <summary>
        /// A save that reports errors leaves the rows as they are.
        /// </summary>
        private void CurrentLevelSaved(object sender, Foundation.Validation.ResultInfo saveResult)
        {
            // If Quote is saved then recalculate scheduling units again
            if (!saveResult.HasError)
            {
                //Recalculate Scheduling Units, as various other things can trigger it.
                RefreshSchedulingUnits();
            }
        }

        private void RefreshSchedulingUnits()
        {
            // The manager is looked up from the ManagerBCMapper singleton on each call rather than
            // injected.
            SchedulingUnitManagerBC schedulingUnitManagerBC = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
            schedulingUnitManagerBC.RemoveCreateAndUpdateSchedulingUnits(_trackableEntity, _facilityId);

            // Rows are rebuilt only after the manager has reworked the entity's units, so the grid
            // shows the new set.
            UpdateSchedulingUnitWrappers();
        }

        /// <summary>
        /// The event arguments are not read; any import or removal leads to a full rebuild.
        /// </summary>
        private void HandleStructureImportedOrRemovedEvent(StructureModelOperationBaseEventArgs eventArgs)
        {
            UpdateSchedulingUnitWrappers();
        }

        /// <summary>
        /// With no selected row nothing happens. Automatic units are recalculated by the manager
        /// from the calendar's SchedulingItem; any other calculation type copies EstimatedUnitSize
        /// into UnitSize. The row list is not rebuilt afterwards.
        /// </summary>
        private void OverrideSchedulingUnit()
        {
            if (_selectedSchedulingUnitWrapper != null)
            {
                if (_selectedSchedulingUnitWrapper.SchedulingUnit.UnitSizeCalculationType == SchedulingUnitSizeCalculationType.Automatic)
                {
                    SchedulingUnitManagerBC schedulingUnitManagerBC = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
                    schedulingUnitManagerBC.RecalculateSchedulingUnitSize(_selectedSchedulingUnitWrapper.SchedulingUnit, _selectedSchedulingUnitWrapper.CalendarModel.SchedulingItem, _trackableEntity, _facilityId);
                }
                else
                {
                    _selectedSchedulingUnitWrapper.SchedulingUnit.UnitSize = _selectedSchedulingUnitWrapper.SchedulingUnit.EstimatedUnitSize;
                }
            }
        }

        /// <summary>
        /// Sender and shell were already checked by the subscription filter, so the arguments are
        /// not used again.
        /// </summary>
        private void OnPricingChanged(PricingChangedEventArgs args)
        {
            UpdateSchedulingUnitWrappers();
        }

        /// <summary>
        /// Unlike the override command, this recalculates through the manager whatever the unit's
        /// calculation type is.
        /// </summary>
        private void OnEstimatedValueChanged(object parameter)
        {
            SchedulingUnitWrapper schedulingUnitWrapper = parameter as SchedulingUnitWrapper;
            if (schedulingUnitWrapper != null)
            {
                SchedulingUnitManagerBC schedulingUnitManagerBC = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
                schedulingUnitManagerBC.RecalculateSchedulingUnitSize(schedulingUnitWrapper.SchedulingUnit, schedulingUnitWrapper.CalendarModel.SchedulingItem, _trackableEntity, _facilityId);
            }
        }

        #endregion        
    }
}
