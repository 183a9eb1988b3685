/*
 * View-model state and commands for the calendar configuration screen, together with discarding,
 * reloading and validating calendars. Calendars live in two lists: _cachedCalendars holds them as
 * loaded from the calendar manager, and _clonedCalendars holds deep clones that the screen edits.
 * DiscardChanges copies cached state back over the clones, and Refresh reloads the cache,
 * re-clones it and reselects the first calendar. Several setters chain into other refreshes.
 * Choosing a business object filter rebuilds AllAvailableProperties, which rebuilds
 * AvailableProperties. Choosing a date rebuilds the capacity wrappers on the work station
 * wrappers.
 */
namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows.Input;

  using LormeNix.Admin.SortUtilities;
  using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
  using LormeNix.Administration.BusinessEntities.CalendarScheduler;
  using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
  using LormeNix.Administration.BusinessEntities.ProductServices;
  using LormeNix.Administration.BusinessEntities.Scheduling;
  using LormeNix.Administration.BusinessEntities.TrackingPoints;
  using LormeNix.Administration.BusinessEntities.WorkStations;
  using LormeNix.Administration.BusinessLogic.Scheduling;
  using LormeNix.Administration.BusinessLogic.UserDefinedFields;
  using LormeNix.Administration.BusinessManagers;
  using LormeNix.Administration.BusinessManagers.Scheduling;
  using LormeNix.Common;
  using LormeNix.Common.BusinessEntities;
  using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
  using LormeNix.Common.BusinessEntities.ConditionalFormatting;
  using LormeNix.Common.BusinessEntities.ContactInformation;
  using LormeNix.Common.BusinessEntities.FilterConfiguration;
  using LormeNix.Common.BusinessEntities.SystemConfiguration;
  using LormeNix.Common.BusinessEntities.UserDefinedFields;
  using LormeNix.Common.BusinessManagers.ConditionalFormatting;
  using LormeNix.Common.BusinessManagers.FilterConfiguration;
  using LormeNix.Common.BusinessManagers.SystemConfiguration;
  using LormeNix.Common.BusinessManagers.UserDefinedFields;
  using LormeNix.Foundation.UI.Utilities;
  using LormeNix.Common.UI.CalendarScheduler;
  using LormeNix.Common.UI.ViewModel;
  using LormeNix.Foundation.Utilities;
  using LormeNix.Foundation.Utilities.Collections;
  using LormeNix.Fusion.Model;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Infrastructure.ManagerBC;
  using LormeNix.Infrastructure.UI.Interfaces;
  using LormeNix.Infrastructure.UI.ViewModel;
  using LormeNix.Reporting.ReportEngine.Query;
  using LormeNix.Foundation.Validation;
  using LormeNix.Infrastructure.SecurityFramework.Entity;

  using LormeNix.Administration.BusinessEntities.WorkStations.TrackingPoints;
  using LormeNix.Common.UI.FeatureSuppression;
  using LormeNix.Common.UI.Extensions;
  using Resource = LormeNix.Administration.Resources.Resource;

  #region snippet_ConfigureCalendarViewModel
  public partial class ConfigureCalendarViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
  {
    #region Properties
    /// <summary>
    /// Each command property only returns its backing field and has no setter, so a field that is
    /// still null when the view reads the property gives the view no command.
    /// </summary>
    public ICommand RemoveWorkStationCommand
    {
      get { return _removeWorkStationCommand; }
    }

    public ICommand ActiveCheckboxToggledCommand
    {
      get { return _activeCheckboxToggledCommand; }
    }

    public ICommand SyncWithActiveCheckboxCommand
    {
      get { return _syncWithActiveCheckboxCommand; }
    }

    public ICommand SyncCheckboxToggledCommand
    {
      get { return _syncCheckboxToggledCommand; }
    }

    public ICommand AddConditionsCommand
    {
      get { return _addConditionsCommand; }
    }
    public ICommand ModifyFormattingConditionsCommand
    {
      get { return _modifyFormattingConditionsCommand; }
    }

    public ICommand CalendarSelectionChangedCommand
    {
      get { return _calendarSelectionChangedCommand; }
    }

    public ICommand MoveUpCommand
    {
      get { return _moveUpCommand; }
    }

    public ICommand MoveDownCommand
    {
      get { return _moveDownCommand; }
    }

    public ICommand MoveWorkStationDownCommand
    {
      get { return _moveWorkStationDownCommand; }
    }

    public ICommand MoveWorkStationUpCommand
    {
      get { return _moveWorkStationUpCommand; }
    }

    public ICommand MovePacketUpCommand
    {
      get { return _movePacketUpCommand; }
    }

    public ICommand MovePacketDownCommand
    {
      get { return _movePacketDownCommand; }
    }

    public ICommand AddPropertyCommand
    {
      get { return _addPropertyCommand; }
    }

    public ICommand AddAllPropertiesCommand
    {
      get { return _addAllPropertiesCommand; }
    }

    public ICommand RemovePropertyCommand
    {
      get { return _removePropertyCommand; }
    }

    public ICommand RemoveAllPropertiesCommand
    {
      get { return _removeAllPropertiesCommand; }
    }

    public ICommand PopulateCalendarCommand
    {
      get { return _populateCalendarCommand; }
    }

    public ICommand SelectCalendarDayCommand
    {
      get { return _selectCalendarDayCommand; }
    }

    public ICommand OpenAutoSchedulingCommand
    {
      get { return _openAutoSchedulingCommand; }
    }

    public ICommand OpenSetCapacityCommand
    {
      get { return _openSetCapacityCommand; }
    }
    public ICommand AddConditionalFormattingCommand
    {
      get { return _addConditionalFormattingCommand; }
    }
    public ICommand CopyConditionalFormattingCommand
    {
      get { return _copyConditionalFormattingCommand; }
    }
    public ICommand RemoveConditionalFormattingCommand
    {
      get { return _removeConditionalFormattingCommand; }
    }
    public ICommand FormattingTypeSelectionChangedCommand
    {
      get { return _formattingTypeSelectionChangedCommand; }
    }

    public ICommand AddProductionCalendarMappingCommand
    {
      get { return _addProductionCalendarMappingCommand; }
    }

    public ICommand RemoveProductionCalendarMappingCommand
    {
      get { return _removeProductionCalendarMappingCommand; }
    }

    public ICommand EditWorkstationAutoAssignRulesCommand
    {
      get { return _editWorkstationAutoAssignRulesCommand; }
    }

    /// <summary>
    /// A new list is built and copied to an array on every read, so a caller may change the
    /// returned array of fourteen types without affecting later reads.
    /// </summary>
    public Type[] EntityTypes
    {
      get
      {
        var entityTypes = new List<Type>
        {
          typeof(IConfigurationBlock),
          typeof(IOrganization),
          typeof(LaborCostSchemeFacility),
          typeof(MaterialCostCategoryFacility),
          typeof(DeliveryCostToArea),
          typeof(PricingSetting),
          typeof(EmailAddress),
          typeof(PostalAddress),
          typeof(PhoneNumber),
          typeof(FacilityProduct),
          typeof(FacilityService),
          typeof(Service),
          typeof(WorkStationCapacity),
          typeof(ConfigureUserDefinedField)
        };

        return entityTypes.ToArray();
      }
    }

    /// <summary>
    /// Constant false; nothing in this class changes it.
    /// </summary>
    public bool InclusiveIndication
    {
      get { return false; }
    }

    [Monitor]
    public EnhancedObservableCollection<BusinessPropertyMetadata> AvailableProperties
    {
      get { return _availableProperties; }
      set
      {
        Set(ref _availableProperties, value, "AvailableProperties");
      }
    }

    /// <summary>
    /// Requires ConditionalFormattingSet to be non-null, whereas ConditionalFormattingPackets below
    /// uses a null-conditional and returns null when no set is assigned.
    /// </summary>
    public EnhancedObservableCollection<BusinessPropertyMetadata> AvailableConditionalFormattingProperties
    {
      get
      {
        return _conditionalFormattingSet.AvailableBusinessProperties;
      }
    }

    public EnhancedObservableCollection<ConditionalFormattingPacket> ConditionalFormattingPackets
    {
      get { return _conditionalFormattingSet?.AllPackets; }
    }
 
    public QueryProperty SelectedAssignedProperty
    {
      get { return _selectedAssignedProperty; }
      set
      {
        // Command states are recomputed only when SetObject reports that the value changed, so
        // reassigning the same property does no extra work.
        if (SetObject(ref _selectedAssignedProperty, value, "SelectedAssignedProperty"))
          UpdateCommands();
      }
    }

    [Monitor]
    public WorkStation SelectedWorkStation
    {
      get { return _selectedWorkStation; }
      set
      {
        // Only the work station commands are re-evaluated here, and only on an actual change of
        // selection.
        if (Set(ref _selectedWorkStation, value, "SelectedWorkStation"))
        {
          UpdateWorkStationCommands();
        }
      }
    }

    [Monitor]
    public EnhancedObservableCollection<QueryProperty> AssignedProperties
    {
      get { return _assignedProperties; }
    }

    [Monitor]
    public BusinessObjectMetadata SelectedBusinessObjectFilter
    {
      get { return _selectedBusinessObjectFilter; }
      set
      {
        // A null selection is still stored, but it leaves AllAvailableProperties holding the
        // previous object's properties.
        if (SetObject(ref _selectedBusinessObjectFilter, value, "SelectedBusinessObjectFilter")
          && _selectedBusinessObjectFilter != null)
        {
          AllAvailableProperties = new List<BusinessPropertyMetadata>(GetAvailableProperties(_selectedBusinessObjectFilter));
        }
      }
    }

    public IList<BusinessPropertyMetadata> AllAvailableProperties
    {
      get { return _allAvailableProperties; }
      // The setter is private, so the property list only changes through the business object
      // filter. Each change also rebuilds AvailableProperties.
      private set
      {
        if (SetObject(ref _allAvailableProperties, value, "AllAvailableProperties"))
        {
          RefreshAvailableProperties();
        }          
      }
    }

    public ObservableCollection<BusinessObjectMetadata> RelatedBusinessObjects
    {
      get { return _relatedBusinessObjects; }
    }

    [Monitor]
    public ObservableCollection<IWorkStationCapacity> SelectedWorkStationsCapacityWrappers
    {
      get
      {
        return _selectedWorkStationsCapacityWrappers;
      }
      set
      {
        SetObject(ref _selectedWorkStationsCapacityWrappers, value, "SelectedWorkStationsCapacityWrappers");
      }
    }
    public ObservableCollection<WorkStationWrapper> WorkStations
    {
      get { return _workStations; }
    }

    [Monitor]
    public DateTime? SelectedDate
    {
      get { return _selectedDate; }

      set
      {
        // Clearing the date to null stores it without rebuilding the capacity wrappers, so the
        // wrappers for the last chosen date stay in place.
        if (Set(ref _selectedDate, value, "SelectedDate") && value.HasValue)
        {
          SetWorkStationCapacityWrapperInWorkStationWrappers();
        }
      }
    }

    public CalendarItem SelectedCalendarItem
    {
      get
      {
        return _selectedCalendarItem;
      }
      set
      {
        SetObject(ref _selectedCalendarItem, value, "SelectedCalendarItem");
      }
    }

    public ConditionalFormattingPacket SelectedFormattingPacket
    {
      get { return _selectedFormattingPacket; }
      set
      {
        SetObject(ref _selectedFormattingPacket, value, "SelectedFormattingPacket");
      }
    }

    public bool WorkStationCapacitiesEditable
    {
      get { return _workStationCapacitiesEditable; }
      set
      {
        Set(ref _workStationCapacitiesEditable, value, "WorkStationCapacitiesEditable");
      }
    }

    public bool AreSchedulingUnitsAssociatedWithCalendar
    {
      get { return _areSchedulingUnitsAssociatedWithCalendar; }
      set
      {
        // UseManufacturingFacilityEnabled is recomputed from this flag, so it is notified only
        // when the flag actually flips.
        if (Set(ref _areSchedulingUnitsAssociatedWithCalendar, value, "AreSchedulingUnitsAssociatedWithCalendar"))
        {
          OnPropertyChanged(nameof(UseManufacturingFacilityEnabled));
        }
      }
    }

    public bool CreatingNewCalendar
    {
      get { return _creatingNewCalendar; }
      set { Set(ref _creatingNewCalendar, value, "CreatingNewCalendar"); }
    }

    public ConditionalFormattingSet ConditionalFormattingSet
    {
      get { return _conditionalFormattingSet; }
      // Both derived notifications fire even when Set reports no change, because their values are
      // read straight from the set object.
      set
      {
        Set(ref _conditionalFormattingSet, value, "ConditionalFormattingSet");
        OnPropertyChanged(() => AvailableConditionalFormattingProperties);
        OnPropertyChanged(() => ConditionalFormattingPackets);
      }
    }

    public bool IsProductionCalendarMappingVisible
    {
      get
      {
        // All three must hold. The last is a C# "or" pattern, so for example a Job level passes,
        // while any level outside the three listed hides the mapping section.
        return _isProductionCommunicationAvailable &&
               ApplicationModel.SystemSetting.ShowAllCommunicateWithProductionOptions &&
               SelectedSchedulingLevel is BusinessObjectType.JobSchedulingUnit or BusinessObjectType.Job or BusinessObjectType.WorkStationSchedulingUnit;
      }
    }

    [Monitor]
    public IEnumerable<ApplicationSelectionListCategory> ApplicationSelectionListCategories
    {
      get { return _applicationSelectionListCategories; }
    }

    [Monitor]
    public ObservableCollection<FacilityCalendarMapping> ProductionCalendarMappings
    {
      // Null when no facility calendar is selected; the view then has no mapping list to show.
      get { return _selectedFacilityCalendar?.ProductionCalendarMappings; }
    }

    [Monitor]
    public Guid? ProductionCalendarMappingListId
    {
      get { return _selectedFacilityCalendar?.ProductionCalendarMappingListId; }
      // Ignored when no facility calendar is selected or the id is unchanged. Otherwise the
      // existing mappings are removed while the old list id is still set, then the id is switched
      // and the calendar types are reloaded. The change notification is raised by hand because no
      // Set helper is used.
      set
      {
        if (_selectedFacilityCalendar is not null && _selectedFacilityCalendar.ProductionCalendarMappingListId != value)
        {
          RemoveProductionCalendarMapping(ProductionCalendarMappings);
          _selectedFacilityCalendar.ProductionCalendarMappingListId = value;
          RefreshProductionCalendarMappingCalendarTypes();

          OnPropertyChanged(() => ProductionCalendarMappingListId);
        }
      }
    }

    [Monitor]
    public IEnumerable<ApplicationSelectionListItem> ProductionCalendarMappingCalendarTypes
    {
      get { return _productionCalendarMappingCalendarTypes; }
    }

    [Monitor]
    public IEnumerable<ApplicationSelectionListItem> ProductionCalendarMappingGroupTypes
    {
      get { return _productionCalendarMappingGroupTypes; }
    }
    #endregion

    #region OnModelChanged
    /// <summary>
    /// Returns null until the clone list exists; after that it returns the selected clone, which
    /// may itself be null.
    /// </summary>
    protected override object GetModel()
    {
      return _clonedCalendars == null
        ? null
        : _selectedCloneCalendar;
    }
    #endregion

    #region DiscardChanges
    /// <summary>
    /// Restores edited clones from the cached calendars, matched by Id, using the cache passed to
    /// DeepCopy.
    /// </summary>
    public override void DiscardChanges()
    {
      var cache = EntityCacheFactory.Instance.GetCache<Calendar>();

      if (_selectedCloneCalendar is not null)
      {
        var calendar = _cachedCalendars
          .FirstOrDefault(cal => cal.Id.Equals(_selectedCloneCalendar.Id));

        // A selected clone with no cached counterpart exists only in the editable list, so
        // discarding drops it rather than restoring it.
        if (calendar is null && _clonedCalendars.Contains(_selectedCloneCalendar))
        {
          _clonedCalendars.Remove(_selectedCloneCalendar);
        }
        else
        {
          ManagerBCHelper.DeepCopy(calendar, _selectedCloneCalendar, cache);
          RefreshSelectedCloneCalendarInformation();
        }

        // The new-calendar flag is cleared only when a clone was selected.
        CreatingNewCalendar = false;
      }
 
      // Every other clone that has a cached match is overwritten from the cache. Clones with no
      // cached match are left as they are.
      foreach (var clonedCalendar in _clonedCalendars.Where(cal => cal.Id != _selectedCloneCalendar.Id))
      {
        var calendar = _cachedCalendars.FirstOrDefault(cal => cal.Id.Equals(clonedCalendar.Id));
        if (calendar is not null)
        {
          ManagerBCHelper.DeepCopy(calendar, clonedCalendar, cache);
        }
      }
 
      // to ensure changes dont appear and get stuck
      OnPropertyChanged(() => CalendarsView);
      OnPropertyChanged(() => SelectedFacilityCalendar);
    }
    #endregion
       
    #region Refresh
    /// <summary>
    /// Reloads in a fixed order: fill the cache from the manager, fully realize each calendar,
    /// refresh the models, deep-clone, sort, filter, then select. For example, with cached
    /// calendars Beta and Alpha, the clones are ordered Alpha, Beta. If Alpha's scheduling level is
    /// suppressed, only Beta remains, and it becomes the current item.
    /// </summary>
    public void Refresh()
    {
      _cachedCalendars.Clear();
      foreach (var calendar in ((IGetAllItems)_calendarManagerBC).GetAllItems())
      {
        _cachedCalendars.Add((Calendar)calendar);
      }

      foreach (var calendar in CachedCalendars)
      {
        _calendarManagerBC.FullyRealizeCalendar(calendar);
      }

      var modelsToRefresh = new List<BaseEntity> { _cloneOfCurrentOrganization };
      modelsToRefresh.AddRange(_cachedCalendars);
      // The organization clone is refreshed together with every cached calendar. This runs before
      // cloning, so whatever the refresh changes on the cached entities carries into the clones.
      _controller.RefreshModels(modelsToRefresh, this);

      // Clones are taken from the cache so that edits never touch the cached entities.
      // DiscardChanges depends on the cache staying unedited so it can copy state back.
      List<Calendar> cachedCalendars = new List<Calendar>(_cachedCalendars.DeepCloneList());
      _clonedCalendars.Clear();
      List<Calendar> sortedCalendars = cachedCalendars.OrderBy(x => x.CalendarName).ToList();

      FeatureSuppressionSettingsHelper featureSuppressionHelper = new FeatureSuppressionSettingsHelper();
      foreach (var calendar in sortedCalendars)
      {
        // A calendar is kept only when its scheduling level, as a string, is not a suppressed
        // group type at Level3 for the current organization. Suppressed calendars stay in the
        // cache but are never cloned.
        if (!featureSuppressionHelper.IsGroupTypeSuppressed(CloneOfCurrentOrganization.Id, _controller.SuppressibleFeatures,
          calendar.SchedulingLevel.ToString(), FeatureSuppressionLevel.Level3))
        {
          _clonedCalendars.Add(calendar);
        }
      }

      // Replaces the schedule list with what the work day schedule manager currently returns.
      AvailableWorkDaySchedules.Reset(_workDayScheduleManagerBC.GetAll());

      RefreshTriggerLists();

      // The view is moved to its first item before the selection handler runs. When the view is
      // empty, the "as" cast passes null to CalendarSelectionChanged.
      CalendarsView.MoveCurrentToFirst();

      CalendarSelectionChanged(CalendarsView.CurrentItem as Calendar);
    }
    #endregion

    #region Save to database
    /// <summary>
    /// Only delegates to the base class; it adds no calendar-specific saving.
    /// </summary>
    public override bool Save()
    {
      return base.Save();
    }
    #endregion

    #region Validate
    /// <summary>
    /// Adds two calendar rules to the list returned by the base validation.
    /// </summary>
    public override IList<BrokenRule> Validate()
    {
      // The base list is extended in place and returned.
      var rules = base.Validate();
 
      // Assigned properties cannot be empty
      if (!AssignedProperties.Any())
      {
        // An empty assigned list is a single broken rule with no property or entity attached.
        rules.Add(new BrokenRule(
          Resource.ConfigureCalendar_NoAssignedAttributes,
          null,
          null));
      }
 
      // These are the five built-in calendar field names, taken from resources, that assigned
      // property names are checked against.
      var invalidPropertyNames = new List<string>
      {
        LormeNix.Fusion.Resources.Resource.Calendar_ScheduledPriority,
        LormeNix.Fusion.Resources.Resource.Calendar_Work_Station,
        LormeNix.Fusion.Resources.Resource.Calendar_Link,
        LormeNix.Fusion.Resources.Resource.Calendar_Split_Job,
        LormeNix.Fusion.Resources.Resource.Calendar_Complete
      };

      // MetadataParser decides which names count as duplicated, given the assigned properties and
      // the names above.
      var duplicatedProperyNames = MetadataParser.GetDuplicatedProperyNames(AssignedProperties, invalidPropertyNames);

      // All returned names go into a single rule. For example, the names A and B produce one
      // message containing "A, B".
      if (duplicatedProperyNames.Any())
      {
        rules.Add(new BrokenRule(
          string.Format(Resource.ConfigureCalendar_DuplicatedPropertyNamesInAssignedAttributes,
                        string.Join(", ", duplicatedProperyNames)), null, null));
      }
 
      return rules;
    }
    #endregion
  }
  #endregion
}
