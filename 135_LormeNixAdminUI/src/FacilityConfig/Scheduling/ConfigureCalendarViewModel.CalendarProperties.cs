using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Admin.UI.Helpers.ExceptionWarnings;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.Extensions;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Prism.Messaging;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.BC.Extensions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BusinessEntities;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Interfaces;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public partial class ConfigureCalendarViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        /// <summary>
        /// Handles the AssignedProperties CollectionChanged event to update the ConditionalFormattingSets
        /// collection to be consistent with a change in the AssignedProperties in QueryFilterProperties.
        /// </summary>
        /// <remarks>
        /// Because BusinessPropertyMetadata is one of many different BusinessProperty types, we must
        /// handle it separately for Conditional Formatting. We are using the ConditionalFormattingId
        /// property to store the position (i.e., index) within the collection. 
        /// </remarks> 
        private void AssignedPropertiesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Nothing to remap until a conditional formatting set exists with its available
            // properties loaded; property changes made before that are ignored here.
            if (_conditionalFormattingSet == null || _conditionalFormattingSet.AvailableBusinessProperties == null)
                return;

            // This call renumbers ConditionalFormattingId on every metadata property, so any index
            // read from a property object after this point is the new index, not the old one.
            var availableConditionalFormattingProperties = GetAvailableConditionalFormattingProperties();

            // 1. Build a map from sets to their old index.
            var setsToOldIndexes = new Dictionary<ConditionalFormattingPacket, int?>();
            // Old indexes are captured before anything is renumbered, because the sets are
            // compared against these values in step 3 to see whether an index is still the one
            // they were saved with.
            foreach (var set in ConditionalFormattingPackets)
            {
                // A duplicate set reference only keeps one entry, which is enough because the same
                // set always holds the same id.
                setsToOldIndexes[set] = set.ConditionalFormattingId;
            }

            // 2. Replace available properties.
            AvailableConditionalFormattingProperties.Reset(availableConditionalFormattingProperties);

            // 3. Update indexes in sets
            foreach (var set in ConditionalFormattingPackets)
            {
                BusinessPropertyMetadata oldMetadata;
                // The old property is looked up only when the set's id is unchanged since step 1
                // and still falls inside its current property list; otherwise the index cannot be
                // trusted and no remap is attempted.
                if (set.ConditionalFormattingId != null &&
                    setsToOldIndexes[set] == set.ConditionalFormattingId &&
                    set.BusinessProperties.Count > set.ConditionalFormattingId.Value)
                {
                    // This must run before the list is cleared below, since the id is a position
                    // in the old list. For example, id 2 picks the third property of the old list.
                    oldMetadata = set.BusinessProperties[set.ConditionalFormattingId.Value];
                }
                else
                {
                    // With no old property, the set's ConditionalFormattingId is left exactly as
                    // it was below rather than cleared.
                    oldMetadata = null;
                }

                // The set's property list is replaced in place instead of swapped, so anything
                // holding this collection sees the new contents.
                set.BusinessProperties.Clear();
                // Every set ends up with the same properties in the same order as
                // AvailableConditionalFormattingProperties, which keeps one index valid across all
                // of them.
                set.BusinessProperties.AddRange(availableConditionalFormattingProperties);

                // Ensure that each filter contains a property that is in BusinessProperties.
                foreach (var filter in set.Filters)
                {
                    // A filter can point to a property object that is no longer in the list, such
                    // as an older instance of the same property; it is rebound by Id so it matches
                    // an entry in BusinessProperties.
                    if (!availableConditionalFormattingProperties.Contains(filter.BusinessProperty))
                    {
                        // When no property with the same Id exists, the filter keeps its old
                        // property unchanged.
                        var equivalentAvailableProperty = availableConditionalFormattingProperties.FirstOrDefault(x => x.Id == filter.BusinessProperty.Id);
                        if (equivalentAvailableProperty != null)
                            filter.BusinessProperty = equivalentAvailableProperty;
                    }
                }

                // The set's id follows its property to the new position. For example, if the
                // property was at index 2 and one earlier metadata property was removed, the id
                // becomes 1. If the property was removed, the id is cleared.
                if (oldMetadata != null)
                {
                    var index = set.BusinessProperties.IndexOf(oldMetadata);
                    if (index != -1)
                        set.ConditionalFormattingId = index;
                    else
                        set.ConditionalFormattingId = null;
                }
            }
        }

        /// <summary>
        /// Gets a list of available properties for Conditional Formatting, which assigns each one
        /// a Conditional Formatting Id that is the position (index) within the collection.
        /// </summary>
        private List<BusinessPropertyMetadata> GetAvailableConditionalFormattingProperties()
        {
            // The returned order matches AssignedProperties, and each id equals the property's
            // position in this list: the first metadata property gets 0, the next gets 1, and so
            // on.
            var availableConditionalFormattingProperties = new List<BusinessPropertyMetadata>();
            var count = 0;
            // Assigned properties that are not BusinessPropertyMetadata are skipped and take no
            // index, so the ids are dense over metadata only.
            foreach (var metadata in AssignedProperties.Where(ap => ap.BusinessProperty as BusinessPropertyMetadata != null))
            {
                var property = (BusinessPropertyMetadata)metadata.BusinessProperty;
                // This writes to the shared property objects, so earlier ids on those objects are
                // overwritten every time this runs.
                property.ConditionalFormattingId = count++;
                availableConditionalFormattingProperties.Add(property);
            }
            return availableConditionalFormattingProperties;
        }

        public EnhancedObservableCollection<WorkDaySchedule> AvailableWorkDaySchedules { get; }

        public bool UseManufacturingFacility
        {
            get
            {
                // The flag is true only for a Facility-level calendar with the manufacturing type;
                // any other level reads as false whatever FacilityType holds.
                return _selectedCloneCalendar?.SchedulingLevel == BusinessObjectType.Facility &&
                       _selectedCloneCalendar.FacilityType == FacilityTypes.Manufacturing;
            }
            set
            {
                //If the property is currently enabled...
                if (!UseManufacturingFacilityEnabled) return;

                //Build the new value depending on whether the value is checked or not, as passed to the setter.
                FacilityTypes? newValue = value ? FacilityTypes.Manufacturing: (FacilityTypes?)null;

                //If they're not the same...
                if (newValue != _selectedCloneCalendar.FacilityType)
                {
                    //Then set the value and notify the property changed.
                    _selectedCloneCalendar.FacilityType = newValue;
                    // HasChanges is set only when the value really changes, so checking a box that
                    // is already checked does not mark the calendar dirty.
                    OnPropertyChanged(nameof(UseManufacturingFacility));

                    //Set the Has Changes flag as well, so we can save it.
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Determines whether the UseManufacturingFacility property is editable.
        /// The manufacturing facility flag is only editable when the selected scheduling level is at the Facility Level
        /// and there are not any scheduling units associated with the calendar.
        /// We include the scheduling units requirement because we could be potentially removing a facility calendar that has a primary work center tied to it.
        /// </summary>
        public bool UseManufacturingFacilityEnabled => AreSchedulingUnitsAssociatedWithCalendar == false && _selectedCloneCalendar?.SchedulingLevel == BusinessObjectType.Facility;

        #region Property Selection

        /// <summary>
        /// Gets or sets the delegate for GetVisibleProperties in PropertySelection
        /// </summary>
        internal Func<IList> GetVisiblePropertiesDelegate
        {
            get
            {
                return _getVisiblePropertiesDelegate;
            }
            set
            {
                _getVisiblePropertiesDelegate = value;
            }
        }

        /// <summary>
        /// Gets or sets the delegate for AvailablePropertiesCollectionChanged in PropertySelection
        /// </summary>
        internal Action AvailablePropertiesCollectionChangedDelegate
        {
            get
            {
                return _availablePropertiesCollectionChangedDelegate;
            }
            set
            {
                _availablePropertiesCollectionChangedDelegate = value;
            }
        }

        #endregion

        #region Lockable object stuff

        /// <summary>
        /// Gets the locking information for the object being worked on in the view model.
        /// </summary>
        public AdminLockingInfo LockingInfo => _lockingInfo;

        /// <summary>
        /// Gets or sets whether the name control is focused.
        /// This property can be used to set focus back on the control.
        /// </summary>
        public bool IsNameFocused
        {
            get
            {
                return _isNameFocused;
            }
            set
            {
                Set(ref _isNameFocused, value);
            }
        }

        #endregion

        public Formula SelectedFormula
        {
            get
            {
                return _selectedFormula;
            }
            set
            {
                if(SetObject(ref _selectedFormula, value))
                {
                    if (_selectedFacilityCalendar != null)
                    {
                        if(_selectedFormula?.Id != _selectedFacilityCalendar.FormulaId)
                        {
                            _selectedFacilityCalendar.FormulaId = _selectedFormula?.Id;
                            HasChanges = true;
                        }
                    }
                }
            }
        }

        public FormulaLookUpViewModel FormulaLookUpViewModel => _formulaLookUpViewModel;

        public DateTime BaseStartDate
        {
            get
            {
                return _baseStartDate;
            }
            set
            {
                //If the initial date is different than the new date and we have changes to save, then
                //we will want to update the capacities.
                if (_baseStartDate != value && HasChanges)
                {
                    // Capacity edits for the current range are saved before the range moves,
                    // because the capacities are reloaded for the new dates below.
                    SaveChangedWorkStationCapacityInfo();
                }

                if(Set(ref _baseStartDate, value))
                {
                    // This recomputes _startDate and _endDate for the month grid around
                    // BaseStartDate; the code below uses that range, not BaseStartDate itself.
                    MonthView.GetStartDateAndEndDate(BaseStartDate, out _startDate, out _endDate);

                    //If we have a selected calendar, then we want to set up work station capacities for all of the days in the view
                    if (_selectedFacilityCalendar != null)
                    {
                        // Update the cache
                        var cachedCalendar =
                            EntityCacheFactory.Instance.GetCache<FacilityCalendar>()
                                .GetValue(_selectedFacilityCalendar.Id);

                        // Update the work station capacities
                        ManagerBCMapper.Instance.GetManagerBC<WorkStationCapacityManagerBC, WorkStationCapacity>()
                            .GetWorkStationCapacitiesForTimePeriod(_selectedFacilityCalendar, cachedCalendar,
                                _startDate, _endDate);
                    }

                    // A selected date outside the new visible range is cleared. A null date
                    // compares false both ways and so stays null.
                    if(_selectedDate < _startDate || _selectedDate > _endDate)
                    {
                        _selectedDate = null;
                        OnPropertyChanged(() => SelectedDate);
                    }

                    // The wrappers are reset with false here, while the work station toggles use
                    // true.
                    ResetAllWrappers(false);
                }
            }
        }

        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // These setters write the field directly and raise no change notification.
                _startDate = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
            }
        }

        public ObservableCollection<WorkStation> UsedWorkStations
        {
            get
            {
                return _usedWorkStations;
            }
        }

        public bool UseWorkStations
        {
            get
            {
                if (_selectedFacilityCalendar == null)
                    return false;
                
                return _selectedFacilityCalendar.UseWorkStations;
            }
            set
            {
                // Update the facility calendar
                _selectedFacilityCalendar.UseWorkStations = value;
                OnPropertyChanged(() => UseWorkStations);

                // Update the capacity grid
                UpdateUsedWorkStations();
                // The used work station list is updated before the wrappers are reset, so the grid
                // is rebuilt from the current set of stations.
                ResetAllWrappers(true);                
            }
        }

        public bool ShowUnassignedWorkstations
        {
            get
            {
                if (_selectedFacilityCalendar == null)
                    return false;

                return _selectedFacilityCalendar.ShowUnassignedWorkstations;
            }
            set
            {
                // Update the facility calendar
                _selectedFacilityCalendar.ShowUnassignedWorkstations = value;
                OnPropertyChanged(() => ShowUnassignedWorkstations);

                // Update the capacity grid
                UpdateUsedWorkStations();
                ResetAllWrappers(true);
            }
        }

        public bool EnableShowUnassignedWorkstationsButton
        {
            get
            {
                return _enableShowUnassignedWorkstationsButton;
            }
            set
            {
                Set(ref _enableShowUnassignedWorkstationsButton, value);
            }
        }

        public bool AutoAssignWorkstations
        {
            get
            {
                if (_selectedFacilityCalendar == null)
                    return false;

                return _selectedFacilityCalendar.AutoAssignWorkstations;
            }
            set
            {
                // Update the facility calendar
                _selectedFacilityCalendar.AutoAssignWorkstations = value;
                OnPropertyChanged(() => AutoAssignWorkstations);

                // Update the capacity grid
                UpdateUsedWorkStations();
                ResetAllWrappers(true);
            }
        }

        public bool EnableAutoAssignWorkstationsButton
        {
            get
            {
                return _enableAutoAssignWorkstationsButton;
            }
            set
            {
                Set(ref _enableAutoAssignWorkstationsButton, value);
            }
        }

        public byte WeekViewAttributeCount
        {
            get
            {
                // This getter has no null check, so it requires a selected facility calendar.
                return _selectedFacilityCalendar.WeekViewAttributeCount;
            }
            set
            {
                _selectedFacilityCalendar.WeekViewAttributeCount = value;
                OnPropertyChanged(() => WeekViewAttributeCount);
            }
        }

        public byte TwoWeekViewAttributeCount
        {
            get
            {
                return _selectedFacilityCalendar.TwoWeekViewAttributeCount;
            }
            set
            {
                _selectedFacilityCalendar.TwoWeekViewAttributeCount = value;
                OnPropertyChanged(() => TwoWeekViewAttributeCount);
            }
        }

        public byte MonthViewAttributeCount
        {
            get
            {
                return _selectedFacilityCalendar.MonthViewAttributeCount;
            }
            set
            {
                _selectedFacilityCalendar.MonthViewAttributeCount = value;
                OnPropertyChanged(() => MonthViewAttributeCount);
            }
        }

        /// <summary>
        /// Gets a list of available levels at which this facility calendar could exist.
        /// </summary>
        public IList<BusinessObjectType> BusinessObjectLevels => _businessObjectLevels;

        /// <summary>
        /// Gets a ListCollectionView of scheduling unit types that can be edited by the current user.
        /// </summary>
        public ListCollectionView SchedulingUnitTypesView => _schedulingUnitTypesView;

        public ObservableCollection<SchedulingUnitType> SchedulingUnitPricingTypes => _schedulingUnitPricingTypes;

        /// <summary>
        /// Gets or sets the selected business object level from the combo box.
        /// </summary>
        public BusinessObjectType? SelectedSchedulingLevel
        {
            get
            {
                if (_selectedCloneCalendar != null)
                    return _selectedCloneCalendar.SchedulingLevel;

                return null;
            }

            set
            {
                if (_selectedCloneCalendar != null && _selectedCloneCalendar.SchedulingLevel != value)
                {
                    // A null value with a calendar selected throws here, because Value is read
                    // without a check.
                    _selectedCloneCalendar.SchedulingLevel = value.Value;

                    // We need to get rid of any triggers on the new calendar
                    _selectedCloneCalendar.TriggerCollection.Clear();

                    //It's the same for work order templates
                    _selectedCloneCalendar.WorkOrderTemplate = string.Empty;

                    //And for conditional Formatting
                    _selectedCloneCalendar.ConditionalFormatting = null;

                    //Clear out any "manufacturing facility" flag settings
                    _selectedCloneCalendar.FacilityType = null;

                    //Fire off the notifications to check the edit conditions visiblity again.
                    OnPropertyChanged(() => IsEditConditionsVisible);

                    //Now reconstruct all of the binding lists since the scheduling level has changed and they'll need to update accordingly.
                    RefreshTriggerLists();
                    // The lists are rebuilt only after the dependent values are cleared, so they
                    // are built from the emptied calendar.
                    RefreshConditionalFormattingTab();
                    RefreshWorkOrderTemplateTab();
                    // The mapping list is cleared before the group types are refreshed for the new
                    // level.
                    ProductionCalendarMappingListId = null;
                    RefreshProductionCalendarMappingGroupTypes();
                    RefreshSchedulingUnitTypesView();

                    OnPropertyChanged(() => SelectedSchedulingLevel);
                    OnPropertyChanged(() => IsSyncWSWithPGEnabled);
                    OnPropertyChanged(() => IsProductionCalendarMappingVisible);
                    OnPropertyChanged(nameof(UseManufacturingFacilityEnabled));
                }
            }
        }

        //Binding to view and the model to show the correct scheduling unit type for the calendar settings
        public SchedulingUnitType? SelectedSchedulingUnitType
        {
            get 
            {
                return _selectedType;
            }
            set 
            {
                if (_selectedType != value)
                {
                    // This throws on null whenever the current type differs, since Value is read
                    // unconditionally.
                    _selectedType = value.Value;
                    if (_selectedFacilityCalendar != null)
                    {
                        // Choosing the PricingTypes group stores the remembered pricing type on
                        // the calendar, never PricingTypes itself. The view keeps the group in
                        // _selectedType.
                        _selectedFacilityCalendar.SchedulingUnitType = _selectedType == SchedulingUnitType.PricingTypes ? _selectedPricingType : _selectedType;
                        if (_selectedFacilityCalendar.SchedulingUnitType != SchedulingUnitType.Formula)
                        {
                            // The formula default and the constant are zeroed when their type is
                            // not chosen, so a later save does not carry a stale value for a type
                            // that is no longer in use.
                            _selectedFacilityCalendar.DefaultFormulaValue = 0;
                            // Clearing the formula this way also clears the calendar's
                            // FormulaId through the SelectedFormula setter.
                            SelectedFormula = null;
                            OnPropertyChanged(() => SelectedFacilityCalendar);
                            OnPropertyChanged(() => SelectedFormula);
                        }
                        if (_selectedFacilityCalendar.SchedulingUnitType != SchedulingUnitType.Constant)
                        {
                            _selectedFacilityCalendar.ConstantValue = 0;
                            OnPropertyChanged(() => SelectedFacilityCalendar);
                        }
                        OnPropertyChanged(() => SelectedSchedulingUnitType);
                    }
                }
            }
        }

        public SchedulingUnitType? SelectedSchedulingUnitPricingType
        {
            get
            {
                return _selectedPricingType;
            }
            set
            {
                // This throws on a null value.
                _selectedPricingType = value.Value;
                if (_selectedFacilityCalendar != null)
                {
                    // The pricing type is written straight to the calendar without checking that
                    // the PricingTypes group is currently selected.
                    _selectedFacilityCalendar.SchedulingUnitType = _selectedPricingType;
                    OnPropertyChanged(() => SelectedFacilityCalendar);
                }
                OnPropertyChanged(() => SelectedSchedulingUnitPricingType);
            }
        }

        public bool SelectedSchedulingPricingTypeChanged
        {
            get
            {
                return _selectedPricingTypeChanged;
            }
            set
            {
                _selectedPricingTypeChanged = value;
            }
        }

        public bool IsEditConditionsVisible
        {
            get
            {
                if (_selectedCloneCalendar == null || string.IsNullOrWhiteSpace(_selectedCloneCalendar.WorkOrderTemplate))
                    return false;

                // This parses the template XML on every read of the property.
                var hasQueryFilters = MetadataParser.GetPacketFromXML(_selectedCloneCalendar.WorkOrderTemplate, false, null, null).QueryFilters.Count > 0;
                if (hasQueryFilters)
                    return true;

                return false;
            }
        }

        public bool IsSyncWSWithPGEnabled => (_selectedCloneCalendar != null && _selectedCloneCalendar.SchedulingLevel == BusinessObjectType.ProductionGroup);

        /// <summary>
        /// Gets the collection of calendars.
        /// </summary>
        public EntityCollection<Calendar> CachedCalendars => _cachedCalendars;

        /// <summary>
        /// Gets a <see cref="ListCollectionView"/> of calendars that can be edited by the current user.
        /// </summary>
        public ListCollectionView CalendarsView => _calendarsView;

        /// <summary>
        /// Gets a collection of tracking points that can be linked to this calendar.
        /// </summary>
        public ObservableCollection<TrackingPointDefinition> AppearsOnToDoListTriggers => _appearsOnToDoListTriggers;

        /// <summary>
        /// Gets or sets the selected ToDo List trigger for the calendar.
        /// </summary>
        public TrackingPointDefinition SelectedAppearsOnToDoListTrigger
        {
            get
            {
                return _selectedAppearsOnToDoListTrigger;
            }
            set
            {
                if(SetObject(ref _selectedAppearsOnToDoListTrigger, value))
                {
                    RefreshTriggerCollection(_selectedAppearsOnToDoListTrigger, CalendarTriggerType.AvailableForSchedulingTrigger);
                }
            }
        }

        /// <summary>
        /// Gets a collection of tracking points that can be linked to this calendar.
        /// </summary>
        public ObservableCollection<TrackingPointDefinition> AppearsOnScheduleTriggers => _appearsOnScheduleTriggers;

        /// <summary>
        /// Gets or sets the selected Calendar trigger for the calendar.
        /// </summary>
        public TrackingPointDefinition SelectedAppearsOnScheduleTrigger
        {
            get
            {
                return _selectedAppearsOnScheduleTrigger;
            }
            set
            {
                if(SetObject(ref _selectedAppearsOnScheduleTrigger, value))
                {
                    RefreshTriggerCollection(_selectedAppearsOnScheduleTrigger, CalendarTriggerType.Estimated);
                }
            }
        }

        /// <summary>
        /// Gets a collection of tracking points that can be linked to this calendar.
        /// </summary>
        public ObservableCollection<TrackingPointDefinition> CompletedWorkOrderTriggers => _completedWorkOrderTriggers;

        /// <summary>
        /// Gets or sets the selected Completed trigger for the calendar.
        /// </summary>
        public TrackingPointDefinition SelectedCompletedWorkOrderTrigger
        {
            get
            {
                return _selectedCompletedWorkOrderTrigger;
            }
            set
            {
                if(SetObject(ref _selectedCompletedWorkOrderTrigger, value))
                {
                    RefreshTriggerCollection(_selectedCompletedWorkOrderTrigger, CalendarTriggerType.ScheduleTrigger);
                }
            }
        }

        public Calendar SelectedCloneCalendar
        {
            get
            {
                return _selectedCloneCalendar;
            }
            set
            {
                //If the value has been set...
                if(SetObject(ref _selectedCloneCalendar, value))
                {
                    RefreshSelectedCloneCalendarInformation();

                    //Update the edit conditions dependancy properties
                    OnPropertyChanged(() => IsEditConditionsVisible);
                    OnPropertyChanged(() => IsSyncWSWithPGEnabled);
                    OnPropertyChanged(nameof(UseManufacturingFacility));
                    OnPropertyChanged(nameof(UseManufacturingFacilityEnabled));
                }
            }
        }

        /// <summary>
        /// Currently the only way to get this object is if the user selects one.
        /// Therefore the private setter.
        /// </summary>
        public FacilityCalendar SelectedFacilityCalendar
        {
            get
            {
                return _selectedFacilityCalendar;
            }
            private set
            {
                // The old calendar is recorded before the assignment so its handler can be removed
                // after the new one is attached.
                _previouslySelectedFacilityCalendar = _selectedFacilityCalendar;
                if(SetObject(ref _selectedFacilityCalendar, value))
                {
                    if (_selectedFacilityCalendar != null)
                    {
                        _selectedFacilityCalendar.PropertyChanged += SelectedFacilityCalendar_PropertyChanged;

                        // A FormulaId on the calendar may mark HasChanges through the
                        // SelectedFormula setter only when the ids differ. Here they are equal, so
                        // nothing is marked.
                        SelectedFormula = _selectedFacilityCalendar.FormulaId.HasValue ? ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(_selectedFacilityCalendar.FormulaId.Value) : null;

                        // A stored pricing type is split into the PricingTypes group plus the
                        // specific type, which is the reverse of what SelectedSchedulingUnitType
                        // does when writing.
                        if (IsSchedulingUnitPricingType(_selectedFacilityCalendar.SchedulingUnitType))
                        {
                            _selectedType = SchedulingUnitType.PricingTypes;
                            _selectedPricingType = _selectedFacilityCalendar.SchedulingUnitType;
                        }
                        else
                        {
                            // _selectedPricingType keeps its earlier value when a non-pricing
                            // calendar is loaded.
                            _selectedType = _selectedFacilityCalendar.SchedulingUnitType;                            
                        }
                    }

                    if(_previouslySelectedFacilityCalendar != null)
                            _previouslySelectedFacilityCalendar.PropertyChanged -= SelectedFacilityCalendar_PropertyChanged;

                    // The type view is refreshed before the unit type notifications, so the combo
                    // boxes rebind against the updated list.
                    RefreshSchedulingUnitTypesView();


                    OnPropertyChanged(() => SelectedSchedulingUnitType);

                    OnPropertyChanged(() => SelectedSchedulingUnitPricingType);

                    OnPropertyChanged(() => UseWorkStations);

                    OnPropertyChanged(() => IsProductionCalendarMappingVisible);
                    OnPropertyChanged(() => ProductionCalendarMappings);
                    OnPropertyChanged(() => ProductionCalendarMappingListId);
                }
            }
        }

        public Organization CloneOfCurrentOrganization => _cloneOfCurrentOrganization;

        public ICommand AddCalendarCommand => _addCalendarCommand;

        public ICommand AddWorkStationCommand => _addWorkStationCommand;

        public ICommand CopyCalendarCommand => _copyCalendarCommand;
    }
}
