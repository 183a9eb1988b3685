/*
 * Lists the sales and delivery areas of the current configuration block's organization and lets
 * the user edit, save or delete the selected one. The constructor loads the stored areas as a
 * baseline, and SalesDeliveryAreas holds clones of them, so edits touch only the copies until a
 * save. The selected area drives AssignedSalesPersons and whether the commands are enabled. DoSave
 * and DoDelete look up the selected area's Id among the originals to choose insert, update or
 * delete through UpdateChanges, and PostSave reloads the originals afterwards. The Delivery and
 * Sales type values decide whether an area may hold sales people or shipping restrictions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.Resources;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Commands;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Admin.UI.Services;
using Prism.Commands;
using BaseEntity = LormeNix.Infrastructure.Entity.BaseEntity;
using Resource = LormeNix.Administration.Resources.Resource;

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// Supplies LockingInfo for admin locking. It is set only when the modifier is local and has a
    /// configuration block, so it stays null otherwise.
    /// </summary>
    public class SalesDeliveryAreasListViewModel : DeletableBaseViewModel, IAdminLockable
    {
        private readonly IAdminController _controller;
        private readonly IAdminSyncManager _syncManager;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly BusinessLevelModifierViewModel _businessLevelModifierViewModel;
        private readonly UserManagementService _userManagementService;
        private readonly DedicatedSearchService _dedicatedSearchService;
        private readonly IMessageBoxService _messageBoxService;

        /// <summary>
        /// Scheduling business object types from the calendar service, exposed as the levels a
        /// shipping restriction can be bound to.
        /// </summary>
        private readonly IList<BusinessObjectType> _businessObjectLevels;
        private readonly CalendarService _calendarService;

        private readonly DelegateCommand<ApplicationSelectionListItem> _changeTypeCommand;
        private readonly DelegateCommand _addAssignedSalesPersonsCommand;
        private readonly DelegateCommand _newSalesDeliveryAreaCommand;
        private readonly DelegateCommand _editAssignedSalesPersonsCommand;
        private readonly DelegateCommand<IList> _removeAssignedSalesPersonsCommand;
        private readonly DelegateCommand _addShippingRestrictionCommand;
        private readonly DelegateCommand<IList> _removeShippingRestrictionsCommand;
        private readonly DelegateCommand<ShippingRestriction> _editRuleCommand;
        private readonly DelegateCommand<IList> _copyShippingRestrictionCommand;

        /// <summary>
        /// Values of the Delivery and Sales selection list items, read once in the constructor and
        /// compared against Type.Value. Both stay null when there is no configuration block.
        /// </summary>
        private readonly string _deliveryType;
        private readonly string _salesType;

        /// <summary>
        /// Stored areas used as the save baseline. The visible collection holds clones, and a
        /// selected area whose Id has no match here is treated as new and inserted.
        /// </summary>
        private IList<SalesDeliveryArea> _originalSalesDeliveryAreas;
        private SalesDeliveryArea _selectedSalesDeliveryArea;
        private SalesPerson _selectedAssignedSalesPerson;
        /// <summary>
        /// Assigned only in Refresh, and GetBusinessObjectMetadata iterates it. Rules editing
        /// therefore relies on Refresh having run first.
        /// </summary>
        private ListCollectionView _businessObjectsView;
        private bool _isNameFocused;
        private bool _isSelected;

        private readonly SalesDeliveryAreaManagerBC _salesDeliveryAreaManagerBC;
        private readonly EnhancedObservableCollection<SalesDeliveryArea> _salesDeliveryAreas = new EnhancedObservableCollection<SalesDeliveryArea>();
        private readonly ObservableCollection<SalesPerson> _assignedSalesPersons = new ObservableCollection<SalesPerson>();
        /// <summary>
        /// Starts as an empty list so bindings see no types when there is no configuration block.
        /// </summary>
        private readonly IReadOnlyList<ApplicationSelectionListItem> _salesDeliveryAreaTypes = new List<ApplicationSelectionListItem>();

        public SalesDeliveryAreasListViewModel(
            IAdminController controller, 
            IAdminSyncManager syncManager,
            BusinessLevelModifierViewModel businessLevelModifierViewModel,
            UserManagementService userManagementService,
            DedicatedSearchService dedicatedSearchService,
            SavableViewModelDependencies dependencies,
            IMessageBoxService messageBoxService,
            CalendarService calendarService)
            : base(dependencies)
        {
            _controller = controller;
            _syncManager = syncManager;
            _userManagementService = userManagementService;
            _dedicatedSearchService = dedicatedSearchService;
            _messageBoxService = messageBoxService;
            _calendarService = calendarService;
            _newSalesDeliveryAreaCommand = new DelegateCommand(CreateNewSalesDeliveryArea);
            _editAssignedSalesPersonsCommand = new DelegateCommand(EditAssignedSalesPersons);
            _removeAssignedSalesPersonsCommand = new DelegateCommand<IList>(RemoveAssignedSalesPersons);
            _addAssignedSalesPersonsCommand = new DelegateCommand(() =>
                                                                  {
                                                                    _dedicatedSearchService.SearchSalesPersons(AddAssignedSalesPersonsHandler);   
                                                                  },
                                                                  CanAddAssignedSalesPerson);
            // Copy is enabled only when exactly one restriction is selected, and remove when at
            // least one is. Prism re-evaluates these only when UpdateCommands raises
            // CanExecuteChanged.
            _copyShippingRestrictionCommand = new DelegateCommand<IList>(CopyShippingRestriction, restrictions => restrictions != null && restrictions.Count == 1);
            _removeShippingRestrictionsCommand = new DelegateCommand<IList>(RemoveShippingRestrictions, restrictions => restrictions != null && restrictions.Count > 0);
            // Shipping restrictions can be added to any selected area whose type is not Sales,
            // including geographic and delivery areas.
            _addShippingRestrictionCommand = new DelegateCommand(AddShippingRestriction, () => _selectedSalesDeliveryArea != null && _selectedSalesDeliveryArea.Type.Value != SalesType);
            _editRuleCommand = new DelegateCommand<ShippingRestriction>(EditRules);

            _businessObjectLevels = _calendarService.SchedulingBusinessObjectTypes;
            _salesDeliveryAreaManagerBC = ManagerBCMapper.Instance.GetManagerBC<SalesDeliveryAreaManagerBC, SalesDeliveryArea>();
            _changeTypeCommand = new DelegateCommand<ApplicationSelectionListItem>(ChangedType);
            _businessLevelModifierViewModel = businessLevelModifierViewModel;
            _businessLevelModifierViewModel.InitializeConfigurationBlock(typeof (SalesDeliveryAreaConfigurationBlockElement));

            // A single-facility controller forces local editing, which also decides below whether
            // locking info is created.
            if (!_businessLevelModifierViewModel.IsLocal && _controller.IsSingleFacility)
            {
                _businessLevelModifierViewModel.IsLocal = true;
            }

            // Everything loaded here depends on the configuration block. Without one, the area
            // list and type list stay empty and the type values stay null.
            if (_businessLevelModifierViewModel.ConfigurationBlock != null)
            {
                 _originalSalesDeliveryAreas = _salesDeliveryAreaManagerBC.GetSalesDeliveryAreasByOrganization(_businessLevelModifierViewModel.ConfigurationBlock.Organization);
                 // Populating selects an area before the type values are read, so
                 // ResetAssignedSalesPersons runs then with a null DeliveryType. The reset below
                 // repeats the step once the real values are known.
                 PopulateSalesDeliveryAreasCollection();
                _salesDeliveryAreaTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.SalesDeliveryAreaType, false);
                var applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
                var deliveryType = applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.SalesDeliveryAreaTypeDelivery);  
                _deliveryType = deliveryType.Value;
                _salesType = applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.SalesDeliveryAreaTypeSales).Value;
                ResetAssignedSalesPersons();
            }

            // Locking info is created only for local edits.
            if (Modifier.IsLocal && Modifier.ConfigurationBlock != null)
            {
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.SalesDeliveryAreasLockingId, Modifier.ConfigurationBlock.Organization);
            }
        }

        public IList<BusinessObjectType> BusinessObjectLevels => _businessObjectLevels;

        public event EventHandler NewSalesDeliveryAreaAdded;

        public bool IsNameFocused
        {
            get
            {
                return _isNameFocused;
            }
            set
            {
                Set( ref _isNameFocused, value, "IsNameFocused");
            }
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;

        public BusinessLevelModifierViewModel Modifier
        {
            get
            {
                return _businessLevelModifierViewModel;
            }
        }

        public IReadOnlyList<ApplicationSelectionListItem> SalesDeliveryAreaTypes
        {
            get
            {
                return _salesDeliveryAreaTypes;
            }
        }

        public ObservableCollection<SalesDeliveryArea> SalesDeliveryAreas
        {
            get
            {
                return _salesDeliveryAreas;
            }
        }

        public SalesDeliveryArea SelectedSalesDeliveryArea
        {
            get { return _selectedSalesDeliveryArea; }
            // CancelChanges is consulted only when switching from one non-null area to another;
            // the selection changes only when it returns false. Selecting from nothing, or
            // clearing the selection, always goes through.
            set
            {
                if (value == null ||
                    _selectedSalesDeliveryArea == null ||
                    !CancelChanges())
                {
                    // Assigned sales persons are rebuilt only when the stored value actually
                    // changed to a non-null area. Command states are refreshed for any accepted
                    // selection.
                    if (SetObject(ref _selectedSalesDeliveryArea, value, "SelectedSalesDeliveryArea") 
                        && _selectedSalesDeliveryArea != null)
                    {
                        ResetAssignedSalesPersons();
                    }
                    UpdateCommands();
                }
                // IsSelected follows the requested value whether or not the switch was accepted.
                IsSelected = value != null;
            }
        }

        public ApplicationSelectionListItem SelectedAreaType
        {
            get
            {
                return SelectedSalesDeliveryArea?.Type;
            }
        }

        public IOrganization EditingOrganization => _businessLevelModifierViewModel.ConfigurationBlock.Organization;

        public ObservableCollection<SalesPerson> AssignedSalesPersons
        {
            get { return _assignedSalesPersons; }
        }

        public SalesPerson SelectedAssignedSalesPerson
        {
            get { return _selectedAssignedSalesPerson; }
            set { SetObject(ref _selectedAssignedSalesPerson, value, "SelectedAssignedSalesPerson"); }
        }

        public string DeliveryType => _deliveryType;

        public string SalesType => _salesType;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value, "IsSelected"); }
        }

        public ICommand EditRulesCommand => _editRuleCommand;

        public ICommand ChangeTypeCommand => _changeTypeCommand;
        public ICommand NewSalesDeliveryAreaCommand => _newSalesDeliveryAreaCommand;

        public ICommand AddAssignedSalesPersonsCommand => _addAssignedSalesPersonsCommand;

        public ICommand EditAssignedSalesPersonsCommand => _editAssignedSalesPersonsCommand;

        public ICommand RemoveAssignedSalesPersonsCommand => _removeAssignedSalesPersonsCommand;

        public ICommand AddShippingRestrictionCommand => _addShippingRestrictionCommand;

        public ICommand CopyShippingRestrictionCommand => _copyShippingRestrictionCommand;
        public ICommand RemoveShippingRestrictionsCommand => _removeShippingRestrictionsCommand;

        /// <summary>
        /// Any type other than Sales counts as a delivery area. A geographic area, for example,
        /// gives true.
        /// </summary>
        public bool IsDeliveryArea => SelectedAreaType != null && SelectedAreaType.Value != SalesType;

        /// <summary>
        /// Clears row validation on each current clone, then rebuilds the list from the originals.
        /// The previous selection is kept by Id when that Id still exists.
        /// </summary>
        public override void DiscardChanges()
        {
            foreach (var salesDeliveryArea in SalesDeliveryAreas)
            {
                Validator.RemoveDataGridRowValidation(salesDeliveryArea);
            }
            PopulateSalesDeliveryAreasCollection();
        }

        /// <summary>
        /// Reloads business object metadata, fetches the block's areas and pushes them to the sync
        /// manager. It then repopulates from _originalSalesDeliveryAreas, which this method does
        /// not reassign.
        /// </summary>
        public void Refresh()
        {
            _businessObjectsView = MetadataHelper.GetAllBusinessObjectMetadata();
            var salesDeliveryAreas = _salesDeliveryAreaManagerBC.GetByParent((ConfigurationBlock)_businessLevelModifierViewModel.ConfigurationBlock, new List<SalesDeliveryArea>()).ToList();
            ((ISyncManager)_syncManager).RefreshCollection(ManagerBCHelper.CreateEntityCollectionFillInfo<ConfigurationBlock, SalesDeliveryArea>((ConfigurationBlock)_businessLevelModifierViewModel.ConfigurationBlock, salesDeliveryAreas));
            PopulateSalesDeliveryAreasCollection();
            if (_assignedSalesPersons != null)
            {
                ResetAssignedSalesPersons();
            }
        }

        /// <summary>
        /// The four guarded commands and the two derived properties depend on the selection and its
        /// type, so callers invoke this after either one changes.
        /// </summary>
        public void UpdateCommands()
        {
            _addAssignedSalesPersonsCommand.RaiseCanExecuteChanged();
            _addShippingRestrictionCommand.RaiseCanExecuteChanged();
            _removeShippingRestrictionsCommand.RaiseCanExecuteChanged();
            _copyShippingRestrictionCommand.RaiseCanExecuteChanged();

            OnPropertyChanged("SelectedAreaType");
            OnPropertyChanged("IsDeliveryArea");
        }

        /// <summary>
        /// An area with a stored original is deleted through the manager. A new, unsaved area has
        /// no match, so it is only removed from the list. On success the first remaining area
        /// becomes selected, or none if the list is empty.
        /// </summary>
        protected override ResultInfo DoDelete()
        {
            var result = ResultInfo.ValidResult;
            if (SelectedSalesDeliveryArea != null)
            {
                var delete = _originalSalesDeliveryAreas.FirstOrDefault(x => x.Id == SelectedSalesDeliveryArea.Id);
                if (delete != null)
                {
                    result = UpdateChanges(delete, null);
                }

                if (!result.HasError)
                {
                    _salesDeliveryAreas.Remove(_selectedSalesDeliveryArea);
                    SelectedSalesDeliveryArea = SalesDeliveryAreas.FirstOrDefault();
                }
            }

            return result;
        }

        /// <summary>
        /// Saves only the selected area. Restrictions must be unique by Date and
        /// BusinessObjectLevel: two restrictions on the same date and level give 1 distinct pair
        /// against a count of 2, so a broken rule is returned and nothing is stored.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            var result = ResultInfo.ValidResult;
            if (HasChanges)
            {
                if (_selectedSalesDeliveryArea.ShippingRestrictions.Select(x => new {x.Date, x.BusinessObjectLevel}).Distinct().Count() != _selectedSalesDeliveryArea.ShippingRestrictions.Count)
                {
                    var brokenRule = new BrokenRule(_selectedSalesDeliveryArea, Resource.SalesDeliveryArea_DeliveryException_UniqueMessage);
                    result = new ResultInfo(new List<BrokenRule>{brokenRule});
                }
                else
                {
                    // A null original lookup makes UpdateChanges insert; a match makes it update.
                    return UpdateChanges(_originalSalesDeliveryAreas.FirstOrDefault(x => x.Id == _selectedSalesDeliveryArea?.Id), _selectedSalesDeliveryArea);
                }
            }
            return result;
        }

        /// <summary>
        /// After a successful save the baseline is reloaded, so later Id lookups in DoSave and
        /// DoDelete compare against what was actually stored.
        /// </summary>
        protected override void PostSave(ResultInfo info)
        {
            if (HasChanges && !info.HasError)
            {
                _originalSalesDeliveryAreas = _salesDeliveryAreaManagerBC.GetSalesDeliveryAreasByOrganization(_businessLevelModifierViewModel.ConfigurationBlock.Organization);
            }
            base.PostSave(info);
        }


        protected override object GetModel()
        {
            return SelectedSalesDeliveryArea;
        }

        /// <summary>
        /// Replaces the list with fresh clones of the originals and reselects by the old Id. With
        /// no previous selection the first area is chosen. If that Id is gone, the lookup yields
        /// null and the selection is cleared.
        /// </summary>
        private void PopulateSalesDeliveryAreasCollection()
        {
            var originalSelectedId = _selectedSalesDeliveryArea?.Id;  
            _salesDeliveryAreas.Reset(_originalSalesDeliveryAreas.Select(x => x.Clone() as SalesDeliveryArea));
            SelectedSalesDeliveryArea = originalSelectedId == null ? SalesDeliveryAreas.FirstOrDefault() : SalesDeliveryAreas.FirstOrDefault(x => x.Id == originalSelectedId.Value);
        }

        /// <summary>
        /// A new area starts as Geographic and is added only to the working list, not to the
        /// originals. The next DoSave finds no matching original and inserts it. Marking changes
        /// and focusing the name prepare it for immediate entry.
        /// </summary>
        private void CreateNewSalesDeliveryArea()
        {
            var area = new SalesDeliveryArea();
            area.ConfigurationBlock = _businessLevelModifierViewModel.ConfigurationBlock;
            area.Type = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetApplicationSelectionListItem(ApplicationSelectionListItemType.SalesDeliveryAreaTypeGeographic);
            _salesDeliveryAreas.Add(area);
            SelectedSalesDeliveryArea = area;
            NewSalesDeliveryAreaAdded.RaiseEvent(this, EventArgs.Empty);
            HasChanges = true;
            IsNameFocused = true;
        }

        /// <summary>
        /// Switching to Delivery while sales people are assigned, or to Sales while restrictions
        /// exist, asks for confirmation. Yes removes the conflicting data. No swaps item back to
        /// the current type, so the assignment below leaves the type unchanged. Other types, such
        /// as Geographic, are applied directly.
        /// </summary>
        private void ChangedType(ApplicationSelectionListItem item)
        {
            if (_selectedSalesDeliveryArea != null)
            {
                if (item.Value == DeliveryType)
                {
                    if (_selectedSalesDeliveryArea.SalesPeople.Any())
                    {
                        if (_messageBoxService.ShowQuestionMessage(Resource.SalesDeliveryArea_AutoRemoveSalesPersons) == MessageBoxEx.ResultValue.Yes)
                        {
                            SalesDeliveryAreaBC.RemoveSalesPeople(_selectedSalesDeliveryArea);
                            ResetAssignedSalesPersons();
                        }
                        else
                        {
                            item = _selectedSalesDeliveryArea.Type;
                        }
                    }
                }
                else if (item.Value == SalesType && (_selectedSalesDeliveryArea.ShippingRestrictions.Any()))
                {
                    if (_messageBoxService.ShowQuestionMessage(Resource.SalesDeliveryArea_AutoRemoveDeliveryExceptions) == MessageBoxEx.ResultValue.Yes)
                    {
                        _selectedSalesDeliveryArea.ShippingRestrictions.Clear();
                    }
                    else
                    {
                        item = _selectedSalesDeliveryArea.Type;
                    }
                }

                // UpdateCommands re-evaluates the type-dependent command guards and IsDeliveryArea
                // for the new type.
                _selectedSalesDeliveryArea.Type = item;
                UpdateCommands();
            }
        }

        /// <summary>
        /// Callback from the sales person search. Null or empty selections are ignored, and
        /// employees already present (compared with ==) are skipped. Each new employee is assigned
        /// through the business logic, and the resulting SalesPerson is taken with Single, which
        /// throws unless exactly one matches. The last entry in the list ends up selected.
        /// </summary>
        private void AddAssignedSalesPersonsHandler(List<Employee> selectedSalesPersons)
        {
            if (selectedSalesPersons != null && selectedSalesPersons.Count > 0)
            {
                foreach (var employee in selectedSalesPersons)
                {
                    if (!_assignedSalesPersons.Any(x => x.Employee == employee))
                    {
                        SalesDeliveryAreaBC.AssignSalesPerson(_selectedSalesDeliveryArea, employee);
                        _assignedSalesPersons.Add(_selectedSalesDeliveryArea.SalesPeople.Single(x => x.Employee == employee));
                        HasChanges = true;
                    }
                }
                SelectedAssignedSalesPerson = _assignedSalesPersons.LastOrDefault();
            }
        }

        /// <summary>
        /// Parses the restriction's XML rules into a packet and finds metadata for its level. It
        /// opens the conditions builder only when that metadata exists. On a confirmed dialog an
        /// empty filter set stores null rather than empty XML, while a cancelled or null result
        /// leaves the rules untouched.
        /// </summary>
        private void EditRules(ShippingRestriction restriction)
        {
            if (restriction != null)
            {
                var packet = MetadataParser.GetPacketFromXML(restriction.Rules, false, null);

                var businessObjectMetadata = GetBusinessObjectMetadata(restriction.BusinessObjectLevel);

                if (businessObjectMetadata != null)
                {
                    var result = _calendarService.ShowConditionsBuilderDialog(packet, businessObjectMetadata, "Delivery Rules", false);

                    if (result.HasValue && result.Value)
                    {
                        HasChanges = true;

                        if (packet.QueryFilters.Any())
                        {
                            restriction.Rules = packet.BuildXML(false);
                        }
                        else
                        {
                            restriction.Rules = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by name with case-sensitive string equality. It returns null when the
        /// calendar service gives no name or no metadata entry matches.
        /// </summary>
        private BusinessObjectMetadata GetBusinessObjectMetadata(BusinessObjectType businessObjectType)
        {
            BusinessObjectMetadata metadata = null;
            var businessObjectName = _calendarService.GetSchedulingBusinessObjectName(businessObjectType);
            if (!string.IsNullOrEmpty(businessObjectName))
            {
                foreach (BusinessObjectMetadata item in _businessObjectsView)
                {
                    if (item.Name.Equals(businessObjectName))
                    {
                        metadata = item;
                        break;
                    }
                }
            }
            return metadata;
        }


        /// <summary>
        /// The command guard ensures an area is selected and is not Sales type. The new restriction
        /// is tied to the area's current Id.
        /// </summary>
        private void AddShippingRestriction()
        {
            SelectedSalesDeliveryArea.ShippingRestrictions.Add(new ShippingRestriction(SelectedSalesDeliveryArea.Id));
            HasChanges = true;
        }

        /// <summary>
        /// The guard ensures exactly one selection, so index 0 is the only item. If the clone keeps
        /// the original's Date and level, saving before editing one of them fails the uniqueness
        /// check in DoSave.
        /// </summary>
        private void CopyShippingRestriction(IList selectedRestrictions)
        {
            var item = selectedRestrictions[0] as ShippingRestriction;
            SelectedSalesDeliveryArea.ShippingRestrictions.Add(item.Clone() as ShippingRestriction);
            HasChanges = true;
        }

        /// <summary>
        /// Sales people may be added to any selected area except Delivery type.
        /// </summary>
        private bool CanAddAssignedSalesPerson()
        {
            return _selectedSalesDeliveryArea != null && _selectedSalesDeliveryArea.Type.Value != DeliveryType;
        }

        /// <summary>
        /// After the employee dialog, the area's SalesPerson for the same employee is looked up
        /// again with Single. It replaces the old entry at the same index, so list order and
        /// selection are preserved.
        /// </summary>
        private void EditAssignedSalesPersons()
        {
            if (_selectedAssignedSalesPerson != null)
            {
                var employeeManagerBC = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
                _userManagementService.ShowEditEmployeeDialog(_selectedAssignedSalesPerson.Employee, _controller.ShellId, employeeManagerBC.GetAllEmployees());
                var newSalesPerson = _selectedSalesDeliveryArea.SalesPeople.Single(x => x.Employee == _selectedAssignedSalesPerson.Employee);

                int index = _assignedSalesPersons.IndexOf(_selectedAssignedSalesPerson);
                _assignedSalesPersons.Remove(_selectedAssignedSalesPerson);
                _assignedSalesPersons.Insert(index, newSalesPerson);
                SelectedAssignedSalesPerson = newSalesPerson;
            }
        }

        /// <summary>
        /// The untyped selection is copied into a typed list before anything is removed.
        /// Confirmation uses the static MessageBoxEx rather than the injected service.
        /// </summary>
        private void RemoveAssignedSalesPersons(IList selectedSalesPersons)
        {
            if (_selectedSalesDeliveryArea != null && selectedSalesPersons.Count > 0)
            {
                var salesPersons = new List<SalesPerson>();
                foreach (var selectedSalesPerson in selectedSalesPersons)
                {
                    salesPersons.Add((SalesPerson) selectedSalesPerson);
                }

                if (_selectedSalesDeliveryArea.SalesPeople.Count > 0 && salesPersons.Count > 0 &&
                   MessageBoxEx.ShowDeleteConfirmationMessage(Resource.SalesDeliveryArea_ASP_Delete_Confirm_Msg) == MessageBoxEx.ResultValue.Yes)
                {
                    foreach (var salesPerson in salesPersons)
                    {
                        // Single throws unless the area has exactly one SalesPerson for that
                        // employee.
                        var removeSalesPerson = _selectedSalesDeliveryArea.SalesPeople.Single(x => x.Employee == salesPerson.Employee);
                        SalesDeliveryAreaBC.RemoveSalesPerson(_selectedSalesDeliveryArea, removeSalesPerson);
                        _assignedSalesPersons.Remove(removeSalesPerson);
                    }
                    SelectedAssignedSalesPerson = _assignedSalesPersons.FirstOrDefault();
                    HasChanges = true;

                }
            }
        }

        /// <summary>
        /// Removes the selected items from a copy, then resets the area's restrictions in one step.
        /// Selected items that are not found are ignored.
        /// </summary>
        private void RemoveShippingRestrictions(IList selectedRestrictions)
        {
            var items = SelectedSalesDeliveryArea.ShippingRestrictions.ToList();
            
            foreach (var item in selectedRestrictions)
            {
                items.Remove(item as ShippingRestriction);
            }

            SelectedSalesDeliveryArea.ShippingRestrictions.Reset(items);
            
            HasChanges = true;
        }

        /// <summary>
        /// Mirrors the selected area's sales people. It leaves the list empty when nothing is
        /// selected, when the area has none, or when the area is Delivery type.
        /// </summary>
        private void ResetAssignedSalesPersons()
        {
            _assignedSalesPersons.Clear();

            if (_selectedSalesDeliveryArea != null && _selectedSalesDeliveryArea.SalesPeople.Count > 0 && _selectedSalesDeliveryArea.Type.Value != DeliveryType)
            {
                foreach (var salesPerson in _selectedSalesDeliveryArea.SalesPeople)
                {
                    _assignedSalesPersons.Add(salesPerson);
                }
            }
        }

        /// <summary>
        /// A null modified area deletes the original, a null original inserts the modified area,
        /// and otherwise the modified area is updated. Broken rules are collected, and an empty bag
        /// becomes ValidResult.
        /// </summary>
        private ResultInfo UpdateChanges(SalesDeliveryArea originalSalesDeliveryArea,
                                            SalesDeliveryArea modifiedSalesDeliveryArea)
        {
            var brokenRuleBag = new List<BrokenRule>();
            if (modifiedSalesDeliveryArea == null)
            {
                brokenRuleBag.AddRange(_salesDeliveryAreaManagerBC.Delete(originalSalesDeliveryArea));
            }
            else if (originalSalesDeliveryArea == null)
            {
                brokenRuleBag.AddRange(_salesDeliveryAreaManagerBC.Insert(modifiedSalesDeliveryArea));
            }
            else
            {
                brokenRuleBag.AddRange(_salesDeliveryAreaManagerBC.Update(modifiedSalesDeliveryArea));
            }

            if (!brokenRuleBag.Any())
            {
                return ResultInfo.ValidResult;
            }
            return new ResultInfo(brokenRuleBag);
        }
    }
}
