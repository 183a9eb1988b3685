/*
 * Holds the bindable state for configuring tracking points: selected business-object level, group,
 * sub-group and definition, per-facility settings, relationship options, optimization count and
 * the commands the view binds to. Selection setters cascade through the other half of this partial
 * class. A change of tab or advanced-rules index rebuilds the levels, a new level rebuilds the
 * groups, a new group rebuilds the sub-groups, and a new sub-group rebuilds the tracking points.
 * Several setters also raise change notifications for derived flags, because those flags are
 * computed on every read and hold no state of their own. The per-facility offset and initial-value
 * setters write straight into the selected TrackingPointFacility, so they depend on that selection
 * already being set.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Dirty;
using LormeNix.Infrastructure.UI.Events;
using LormeNix.Infrastructure.UI.Interfaces;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>, IViewModel
    {
        public bool IsDefinitionGridTransparent
        {
            get
            {
                return _isDefinitionGridTransparent;
            }
            set
            {
                Set(ref _isDefinitionGridTransparent, value, nameof(IsDefinitionGridTransparent));
            }
        }

        /// <summary>
        /// The currently selected tree node, which can be either a group or a single definition.
        /// Only this class can set it. When SetObject reports a change, the setter also notifies
        /// SelectedDefinitionName, because that name is read through the same backing field.
        /// </summary>
        public ITrackingDefinition SelectedDefinition
        {
            get => _selectedDefinition;
            private set
            {
                if (SetObject(ref _selectedDefinition, value, nameof(SelectedDefinition)))
                {
                    OnPropertyChanged(() => SelectedDefinitionName);
                }
            }
        }

        /// <summary>
        /// Reads as an empty string when nothing is selected. Renaming a group also renames every
        /// group that _tpdgManagerBC.GetRelatedGroups finds for it in _clonedGroups, and then
        /// returns early so the single-object rename below is skipped. For any other definition,
        /// only that object is renamed. In both branches an unchanged name writes nothing.
        /// </summary>
        public string SelectedDefinitionName
        {
            get
            {
                return _selectedDefinition == null ? string.Empty : _selectedDefinition.Name;
            }
            set
            {
                if (_selectedDefinition is TrackingPointDefinitionGroup selectedGroup && selectedGroup.Name != value)
                {
                    List<TrackingPointDefinitionGroup> relatedGroups = _tpdgManagerBC.GetRelatedGroups(_clonedGroups, selectedGroup);
                    foreach (TrackingPointDefinitionGroup relatedGroup in relatedGroups)
                    {
                        relatedGroup.Name = value;
                    }
                    return;
                }
                if (_selectedDefinition != null && _selectedDefinition.Name != value)
                {
                    _selectedDefinition.Name = value;
                }
            }
        }

        /// <summary>
        /// Builds a new fourteen-element array on every read, listing the configuration,
        /// organization, workstation, costing, contact and product/service entity types this view
        /// model reports.
        /// </summary>
        public Type[] EntityTypes
        {
            get
            {
                return new List<Type>
                {
                    typeof(IConfigurationBlock),
                    typeof(IOrganization),
                    typeof(WorkStation),
                    typeof(WorkStationCapacity),
                    typeof(LaborCostSchemeFacility),
                    typeof(MaterialCostCategoryFacility),
                    typeof(DeliveryCostToArea),
                    typeof(PricingSetting),
                    typeof(EmailAddress),
                    typeof(PostalAddress),
                    typeof(PhoneNumber),
                    typeof(FacilityProduct),
                    typeof(FacilityService),
                    typeof(Service)
                }.ToArray();
            }
        }

        /// <summary>
        /// Always false for this view model.
        /// </summary>
        public bool InclusiveIndication => false;

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers that change it change this
        /// view model's state. Values are nullable, which allows a third, unset state besides
        /// active and inactive.
        /// </summary>
        public Dictionary<Guid, bool?> TrackingPointActiveStateDictionary => _trackingPointActiveStateDictionary;

        public bool IsNameTextBoxFocused
        {
            get
            {
                return _isNameTextBoxFocused;
            }
            set
            {
                Set(ref _isNameTextBoxFocused, value, nameof(IsNameTextBoxFocused));
            }
        }

        public IConfigureTrackingPoints View => _view;

        public ICommand CheckBoxCommand => _checkBoxCommand;
        public ICommand DateCheckBoxChangedCommand => _dateCheckBoxChangedCommand;

        /// <summary>
        /// Exposes the backing list itself. SelectedDefinitionName searches this list when it
        /// renames related groups.
        /// </summary>
        public List<TrackingPointDefinitionGroup> ClonedGroups => _clonedGroups;

        public List<Facility> Facilities => _facilities;

        public ObservableCollection<TrackingPointDefinitionGroup> TrackingPointGroups => _trackingPointGroups;

        /// <summary>
        /// Raises its notifications on every assignment, even when the value is unchanged. It also
        /// closes the relationship editor and the parent/child options panel, so picking a new
        /// definition never leaves an editor open on the previous one.
        /// </summary>
        public TrackingPointDefinition SelectedTrackingPointDefinition
        {
            get => _selectedTrackingPointDefinition;
            set
            {
                _selectedTrackingPointDefinition = value;
                OnPropertyChanged(() => SelectedTrackingPointDefinition);
                OnPropertyChanged(() => IsTrackingPointDefinitionSelected);
                OnPropertyChanged(() => CanSelectedTrackingPointRestrictJob);
                OnPropertyChanged(nameof(AdvancedRulesOffsetDays));
                IsRelationshipEditVisible = false;
                IsParentChildOptionsVisible = false;
            }
        }

        /// <summary>
        /// True when nothing is selected or the selected definition is already a job restrictor.
        /// Otherwise it scans the definitions of every top-level group and of their direct
        /// sub-groups, and returns false as soon as it finds any restrictor. Deeper sub-group
        /// levels are not scanned. Example: if group A holds a restrictor X, selecting a
        /// non-restrictor Y in group B yields false, and selecting X yields true.
        /// </summary>
        public bool CanSelectedTrackingPointRestrictJob
        {
            get
            {
                bool result = true;
                if (_selectedTrackingPointDefinition != null && !_selectedTrackingPointDefinition.IsJobRestrictor)
                {
                    IEnumerable<TrackingPointDefinition> allDefinitions = _trackingPointGroups.SelectMany((TrackingPointDefinitionGroup x) => x.TrackingPointDefinitions).Concat(_trackingPointGroups.SelectMany((TrackingPointDefinitionGroup x) => x.SubGroups).SelectMany((TrackingPointDefinitionGroup x) => x.TrackingPointDefinitions));
                    foreach (TrackingPointDefinition definition in allDefinitions)
                    {
                        if (definition.IsJobRestrictor)
                        {
                            result = false;
                            break;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Only the Order and Structure levels show the resubmitter column. Structure is the only
        /// level that shows the restrictor column.
        /// </summary>
        public bool DisplayResubmitterColumn
        {
            get
            {
                return _selectedBusinessObject == BusinessObjectType.Order || _selectedBusinessObject == BusinessObjectType.Structure;
            }
        }

        public bool DisplayRestrictorColumn
        {
            get
            {
                return _selectedBusinessObject == BusinessObjectType.Structure;
            }
        }

        /// <summary>
        /// Both data-warehouse mapping columns require the current facility to have the data
        /// warehouse enabled. Item-level mapping applies only at the Product level, and
        /// structure-level mapping only at the Structure and Order levels.
        /// </summary>
        public bool DisplayItemLevelDWMappingColumn
        {
            get
            {
                return _facility.IsDataWarehouseEnabled && _selectedBusinessObject == BusinessObjectType.Product;
            }
        }

        public bool DisplayStructureLevelDWMappingColumn
        {
            get
            {
                return _facility.IsDataWarehouseEnabled && (_selectedBusinessObject == BusinessObjectType.Structure || _selectedBusinessObject == BusinessObjectType.Order);
            }
        }

        /// <summary>
        /// When Set reports a change, the advanced-rules flag is derived from the new facility
        /// before anything else runs. It is true only if that facility already has an override
        /// offset, so routing the value through IsAdvancedRulesFacilitySpecific neither seeds nor
        /// erases an offset. The offset and scheduled-date notifications fire even when the
        /// facility is unchanged.
        /// </summary>
        public TrackingPointFacility SelectedTrackingPointFacility
        {
            get => _selectedTrackingPointFacility;
            private set
            {
                if (Set(ref _selectedTrackingPointFacility, value, nameof(SelectedTrackingPointFacility)))
                {
                    IsAdvancedRulesFacilitySpecific = _selectedTrackingPointFacility?.OffsetDays != null;
                    if (_selectedTrackingPointDefinition != null && _selectedTrackingPointFacility != null)
                    {
                        // The checkbox is true only when the definition shows a selection list and
                        // the facility has an initial item, or when it shows text entry and the
                        // facility has non-blank initial text. If this turns the checkbox from
                        // true to false, its setter clears both initial values on the newly
                        // selected facility.
                        IsSetInitialValueChecked = _selectedTrackingPointDefinition.IsSelectionListShown && _selectedTrackingPointFacility.SelectionListInitialValueId.HasValue || (_selectedTrackingPointDefinition.IsTextEntryShown && !string.IsNullOrWhiteSpace(_selectedTrackingPointFacility.TextEntryInitialValue));
                    }
                }
                OnPropertyChanged(nameof(AdvancedRulesOffsetDays));
                OnPropertyChanged(nameof(ScheduledDateId));
            }
        }

        /// <summary>
        /// Assigns the level and notifies every dependent visibility flag, whether or not the value
        /// changed. The flags are computed on read, so these notifications are what refresh the
        /// view.
        /// </summary>
        public BusinessObjectType SelectedBusinessObject
        {
            get => _selectedBusinessObject;
            set
            {
                _selectedBusinessObject = value;
                OnPropertyChanged(() => SelectedBusinessObject);
                OnPropertyChanged(() => IsOrderTransactionStatusVisible);
                OnPropertyChanged(() => IsProductionCommunicationAvailable);
                OnPropertyChanged(() => IsProjectPlannerScheduledDateAvailable);
                OnPropertyChanged(() => IsProductionCustomTrackingOptionsVisible);
                OnPropertyChanged(() => IsProductionGroupLevel);
                OnPropertyChanged(() => DisplayItemLevelDWMappingColumn);
                OnPropertyChanged(() => DisplayStructureLevelDWMappingColumn);
            }
        }

        /// <summary>
        /// True only with two or more facilities loaded. An empty or single-facility list reads as
        /// false.
        /// </summary>
        public bool IsMultiFacility => _facilities.Count > 1;

        /// <summary>
        /// Null when no facility is selected or when the facility has no scheduled date.
        /// </summary>
        public Guid? ScheduledDateId => _selectedTrackingPointFacility?.ScheduledDateId;

        public IEnumerable<BusinessObjectType> BusinessObjectLevels => _businessObjectLevels;

        public IEnumerable<TrackedProducts> ProductsTrackedList => _productsTrackedList;

        public IEnumerable<ProductionCustomTrackingOptions> ProductionCustomTrackingOptionsList => _productionCustomTrackingOptionsList;

        /// <summary>
        /// A tab change rebuilds the levels collection, but only when Set reports that the value
        /// actually changed.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                if (Set(ref _selectedTabIndex, value, nameof(SelectedTabIndex)))
                {
                    PopulateLevelsCollection();
                }
            }
        }

        /// <summary>
        /// Only this class can set it. Like the tab index, an actual change rebuilds the levels
        /// collection.
        /// </summary>
        public int AdvancedRulesIndex
        {
            get
            {
                return _advancedRulesIndex;
            }
            private set
            {
                if (Set(ref _advancedRulesIndex, value, nameof(AdvancedRulesIndex)))
                {
                    PopulateLevelsCollection();
                }
            }
        }

        public ObservableCollection<TrackingPointDefinition> ParentTrackingPointDefinitions => _parentTrackingPointDefinitions;

        public ObservableCollection<BusinessObjectType> Levels => _levels;

        /// <summary>
        /// Both option lists are built fresh on each read and hold every defined value of their
        /// enum.
        /// </summary>
        public IEnumerable<ParentCompleteType> ParentCompleteOptions
        {
            get
            {
                return Enum.GetValues(typeof(ParentCompleteType)).Cast<ParentCompleteType>().ToList();
            }
        }

        public List<ParentDateType> ParentDateTypes
        {
            get
            {
                return Enum.GetValues(typeof(ParentDateType)).Cast<ParentDateType>().ToList();
            }
        }

        public ObservableCollection<TrackingPointDefinitionGroup> Groups => _groups;

        public ObservableCollection<TrackingPointDefinitionGroup> SubGroups => _subGroups;

        public ObservableCollection<TrackingPointDefinition> TrackingPoints => _trackingPoints;

        /// <summary>
        /// The first step of the selection cascade. An actual change of level rebuilds the groups
        /// for it.
        /// </summary>
        public BusinessObjectType? SelectedLevel
        {
            get
            {
                return _selectedLevel;
            }
            set
            {
                if (Set(ref _selectedLevel, value, nameof(SelectedLevel)))
                {
                    PopulateGroupsCollection(true);
                }
            }
        }

        /// <summary>
        /// An actual change of group rebuilds the sub-groups for it.
        /// </summary>
        public TrackingPointDefinitionGroup SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                if (SetObject(ref _selectedGroup, value, nameof(SelectedGroup)))
                {
                    PopulateSubGroupsCollection(true);
                }
            }
        }

        /// <summary>
        /// Unlike the level and group setters, this one also repopulates the tracking points when
        /// null is assigned and nothing changed. This lets clearing the sub-group refresh the list.
        /// </summary>
        public TrackingPointDefinitionGroup SelectedSubGroup
        {
            get => _selectedSubGroup;
            set
            {
                if (SetObject(ref _selectedSubGroup, value, nameof(SelectedSubGroup)) || value == null)
                {
                    PopulateTrackingPointsCollection();
                }
            }
        }

        public TrackingPointDefinition SelectedRelationshipTrackingPoint
        {
            get => _selectedRelationshipTrackingPoint;
            set => SetObject(ref _selectedRelationshipTrackingPoint, value, nameof(SelectedRelationshipTrackingPoint));
        }

        public IEnumerable<TransactionStatus> TransactionStatuses => _transactionStatuses;
        public IEnumerable<ApplicationSelectionListCategory> ApplicationSelectionListCategories => _applicationSelectionListCategories;

        /// <summary>
        /// Only this class replaces the sequence. The view is notified through Set so bound lists
        /// refresh.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> SelectionListItems
        {
            get
            {
                return _selectionListItems;
            }
            private set
            {
                Set(ref _selectionListItems, value, nameof(SelectionListItems));
            }
        }

        public IEnumerable<ApplicationSelectionListItem> ProductionTrackingPointStatuses => _productionTrackingPointStatuses;
        public IEnumerable<ApplicationSelectionListItem> ProductionTrackingPointStatusesAndDates => _productionTrackingPointStatusesAndDates;
        public IEnumerable<ApplicationSelectionListItem> ProductionDates => _productionDates;
        public IEnumerable<ApplicationSelectionListItem> ScheduledDates => _scheduledDates;

        public bool IsTrackingPointDefinitionSelected => SelectedTrackingPointDefinition != null;

        /// <summary>
        /// The transaction-status option applies only to the Order, Structure, Invoice and
        /// LotSummary levels.
        /// </summary>
        public bool IsOrderTransactionStatusVisible
        {
            get
            {
                return SelectedBusinessObject == BusinessObjectType.Order || SelectedBusinessObject == BusinessObjectType.Structure || SelectedBusinessObject == BusinessObjectType.Invoice || SelectedBusinessObject == BusinessObjectType.LotSummary;
            }
        }

        /// <summary>
        /// Needs production communication to be available. The Product level also needs production
        /// tracking-point statuses to show. The Order, Structure, Group, Invoice and ProductionRun
        /// levels instead need production dates to show. Example: at the Group level with dates
        /// available, it is true even when there are no statuses.
        /// </summary>
        public bool IsProductionCommunicationAvailable
        {
            get
            {
                return _isProductionCommunicationAvailable && ((SelectedBusinessObject == BusinessObjectType.Product && _hasProductionTrackingPointStatusesToShow) || ((SelectedBusinessObject == BusinessObjectType.Order || SelectedBusinessObject == BusinessObjectType.Structure || SelectedBusinessObject == BusinessObjectType.Group || SelectedBusinessObject == BusinessObjectType.Invoice || SelectedBusinessObject == BusinessObjectType.ProductionRun) && _hasProductionDatesToShow));
            }
        }

        /// <summary>
        /// True only at the Group level, and only when production communication and production
        /// tracking-point statuses are both available.
        /// </summary>
        public bool IsProductionGroupLevel
        {
            get
            {
                return _isProductionCommunicationAvailable && SelectedBusinessObject == BusinessObjectType.Group && _hasProductionTrackingPointStatusesToShow;
            }
        }

        public bool IsProjectPlannerScheduledDateAvailable
        {
            get
            {
                return SelectedBusinessObject == BusinessObjectType.Structure;
            }
        }

        /// <summary>
        /// Also depends on the system-wide setting that shows all communicate-with-production
        /// options. It applies only to the Structure, Group and ProductionRun levels.
        /// </summary>
        public bool IsProductionCustomTrackingOptionsVisible
        {
            get
            {
                return _isProductionCommunicationAvailable && ApplicationModel.SystemSetting.ShowAllCommunicateWithProductionOptions && (SelectedBusinessObject == BusinessObjectType.Structure || SelectedBusinessObject == BusinessObjectType.Group || SelectedBusinessObject == BusinessObjectType.ProductionRun);
            }
        }

        public ParentCompleteType ParentCompleteType
        {
            get => _parentCompleteType;
            set => Set(ref _parentCompleteType, value, nameof(ParentCompleteType));
        }

        public ParentDateType ParentDateType
        {
            get => _parentDateType;
            set => Set(ref _parentDateType, value, nameof(ParentDateType));
        }

        public AddChildToCompleteParentType AddChildToCompleteParentType
        {
            get => _addChildToCompleteParentType;
            set => Set(ref _addChildToCompleteParentType, value, nameof(AddChildToCompleteParentType));
        }

        /// <summary>
        /// Each of these three checkbox setters calls UpdateAddChildToCompleteTrackingPoint after
        /// storing its value, even when the value is unchanged. This keeps the combined
        /// child/parent completion option in step with whichever boxes are checked.
        /// </summary>
        public bool IsChildIncompleteParentComplete
        {
            get => _isChildIncompleteParentComplete;
            set
            {
                Set(ref _isChildIncompleteParentComplete, value, nameof(IsChildIncompleteParentComplete));
                UpdateAddChildToCompleteTrackingPoint();
            }
        }

        public bool IsChildIncompleteParentIncomplete
        {
            get => _isChildIncompleteParentIncomplete;
            set
            {
                Set(ref _isChildIncompleteParentIncomplete, value, nameof(IsChildIncompleteParentIncomplete));
                UpdateAddChildToCompleteTrackingPoint();
            }
        }

        public bool IsChildCompleteParentComplete
        {
            get => _isChildCompleteParentComplete;
            set
            {
                Set(ref _isChildCompleteParentComplete, value, nameof(IsChildCompleteParentComplete));
                UpdateAddChildToCompleteTrackingPoint();
            }
        }

        /// <summary>
        /// Switches whether the offset is read from and written to the selected facility or the
        /// definition. Checking the box keeps an existing facility offset, or seeds one when it is
        /// null. Unchecking erases the facility override. Example: with a definition offset of 3
        /// and a facility offset of null, the offset reads 3. Checking the box makes it 0, and
        /// unchecking makes it null again, so it reads 3. Nothing is written when no facility is
        /// selected.
        /// </summary>
        public bool IsAdvancedRulesFacilitySpecific
        {
            get
            {
                return _isAdvancedRulesFacilitySpecific;
            }
            set
            {
                if (Set(ref _isAdvancedRulesFacilitySpecific, value, nameof(IsAdvancedRulesFacilitySpecific))&&SelectedTrackingPointFacility!=null)
                {
                    if (value)
                    {
                        if (SelectedTrackingPointFacility.OffsetDays == null)
                        {
                            SelectedTrackingPointFacility.OffsetDays = 0; // Default value
                        }
                    }
                    else
                    {
                        SelectedTrackingPointFacility.OffsetDays = null;
                    }
                    OnPropertyChanged(nameof(AdvancedRulesOffsetDays));
                }
            }
        }

        /// <summary>
        /// Unchecking wipes both the selection-list initial item and the text-entry initial value
        /// on the selected facility. Rechecking does not restore them. This path reads
        /// _selectedTrackingPointFacility without a null check.
        /// </summary>
        public bool IsSetInitialValueChecked
        {
            get
            {
                return _isSetInitialValueChecked;
            }
            set
            {
                if (Set(ref _isSetInitialValueChecked, value, nameof(IsSetInitialValueChecked)) && !_isSetInitialValueChecked)
                {
                    _selectedTrackingPointFacility.SelectionListInitialValueId = null;
                    _selectedTrackingPointFacility.TextEntryInitialValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// Reads and writes the facility offset when the advanced rules are facility-specific, and
        /// the definition offset otherwise. Either target may be null, in which case the read
        /// returns null and the write does nothing. The setter notifies on every assignment.
        /// </summary>
        public int? AdvancedRulesOffsetDays
        {
            get => _isAdvancedRulesFacilitySpecific ? SelectedTrackingPointFacility?.OffsetDays : SelectedTrackingPointDefinition?.OffsetDays;
            set
            {
                if (_isAdvancedRulesFacilitySpecific)
                {
                    if (SelectedTrackingPointFacility != null)
                    {
                        SelectedTrackingPointFacility.OffsetDays = value;
                    }
                }
                else
                {
                    if (SelectedTrackingPointDefinition != null)
                    {
                        SelectedTrackingPointDefinition.OffsetDays = value;
                    }
                }
                OnPropertyChanged(nameof(AdvancedRulesOffsetDays));
            }
        }

        public bool HasMultipleChildren
        {
            get => _hasMultipleChildren;
            set => Set(ref _hasMultipleChildren, value, nameof(HasMultipleChildren));
        }

        /// <summary>
        /// Stored as a byte, so the count ranges from 0 to 255. An actual change also refreshes the
        /// header text.
        /// </summary>
        public byte NumberOfOptimizedTrackingPoints
        {
            get => _numberOfOptimizedTrackingPoints;
            private set
            {
                if (Set(ref _numberOfOptimizedTrackingPoints, value, (nameof(NumberOfOptimizedTrackingPoints))))
                {
                    OnPropertyChanged(nameof(OptimizationHeader));
                }
            }
        }

        /// <summary>
        /// Passes the current count and MaxNumberOfOptimizedTrackingPoints as the first and second
        /// format arguments of the resource string.
        /// </summary>
        public string OptimizationHeader => string.Format(Resource.TrackingPointDefinition_OptimizationHeader, NumberOfOptimizedTrackingPoints, MaxNumberOfOptimizedTrackingPoints);

        public ICommand ShowExternalTrackingPointRelationshipsCommand => _showExternalTrackingPointRelationshipsCommand;
        public ICommand ShowRelationshipOptionCommand => _showRelationshipOptionCommand;
        public ICommand OkRelationshipOptionCommand => _okRelationshipOptionCommand;
        public ICommand HideAddRelationshipCommand => _hideAddRelationshipCommand;
        public ICommand ShowAddRelationshipCommand => _showAddRelationshipCommand;
        public ICommand CancelRelationshipOptionCommand => _cancelRelationshipOptionCommand;
        public ICommand SelectionListCategoryChangedCommand => _selectionListCategoryChangedCommand;
        public ICommand ScheduledDateChangedCommand => _scheduledDateChangedCommand;
        public ICommand ViewTrackingPointUsageCommand => _viewTrackingPointUsageCommand;
        public ICommand ChangeBusinessLevelCommand => _changeBusinessLevelCommand;
        public ICommand TreeGridViewSelectionChangedCommand => _treeGridViewSelectionChangedCommand;
        public ICommand CreateNewGroupingCommand => _createNewGroupingCommand;
        public ICommand DeleteItemCommand => _deleteItemCommand;
        public ICommand CreateNewSubGroupingCommand => _createNewSubGroupingCommand;
        public ICommand CreateNewTrackingPointDefinitionCommand => _createNewTrackingPointDefinitionCommand;
        public ICommand MoveUpItemCommand => _moveUpItemCommand;
        public ICommand MoveDownItemCommand => _moveDownItemCommand;
        public ICommand RemoveRelationshipCommand => _removeRelationshipCommand;
        public ICommand ProductsTrackedCheckedCommand => _productsTrackedCheckedCommand;
        public ICommand ProductionCustomTrackingOptionCheckedCommand => _productionCustomTrackingOptionCheckedCommand;
        public ICommand AddTrackingPointRelationshipCommand => _addTrackingPointRelationshipCommand;
        /// <summary>
        /// A get-only auto-property with no backing field, unlike the other commands, so it can be
        /// assigned only during construction.
        /// </summary>
        public ICommand OptimizeCheckedCommand { get; }

        /// <summary>
        /// The data-warehouse mapping collections back the item-level and structure-level mapping
        /// columns. They are exposed directly, so changes made through these references change this
        /// view model's own lists.
        /// </summary>
        public ObservableCollection<EnumDisplayTextPair> ItemLevelDWMappings => _itemLevelDWMappings;

        public ObservableCollection<EnumDisplayTextPair> StructureLevelDWMappings => _structureLevelDWMappings;

        public List<string> SelectedDWMappings => _selectedDWMappings;

    }
}
