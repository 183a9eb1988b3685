/*
 * Edits the services offered by one facility, pairing each global Service with that facility's
 * FacilityService as a DisplayService row. Refresh must run first: it snapshots the cached
 * facility, fills the enum and rate-type views, rebuilds the service clones and rows, applies the
 * active filter and selects the first visible row. Selecting a row runs OnChangedServiceCommand,
 * which sets Mode to Edit or AddNew from the entity cache, and SaveChangesConfirmation guards
 * every selection or filter switch while edits are pending. DoSave persists the service and then
 * the facility, and DiscardChanges restores both from the caches or drops an unsaved new row.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.ContactInformation;

using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Validation;

using LormeNix.Common;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Exceptions;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI.ViewModel;

using LormeNix.Common.UI.ViewModel.Mixins;

using LormeNix.Fusion.Model;
using System.Windows.Data;

using Prism.Events;
using LormeNix.Infrastructure.BC.Model;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Infrastructure.BC.ManagerContracts;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    public class ServiceViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        #region fields

        /// <summary>
        /// Built once in the constructor from the services locking id and the cloned facility.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;

        private readonly IAdminController _controller;
        /// <summary>
        /// Working clones of every service, sorted by name; InitializeServicesData replaces this
        /// instance, so never hold a reference to it across a Refresh.
        /// </summary>
        private EntityCollection<Service> _services = new EntityCollection<Service>();
        /// <summary>
        /// One row per entry of _services, in the same order; DisplayServicesView wraps this list
        /// and several methods look rows up by index in it.
        /// </summary>
        private EntityCollection<DisplayService> _displayServices = new EntityCollection<DisplayService>();

        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly ProductServicesService _productServicesService;

        bool _isEnabled;
        /// <summary>
        /// Static, so the show-all choice is shared by every instance of this view model and
        /// survives recreating it.
        /// </summary>
        static bool _isDisplayAll;
        bool _isMultipleFacilityMode;
        /// <summary>
        /// Set by the filter command to defer refiltering until the next save or confirmation
        /// prompt.
        /// </summary>
        bool _isNewFilterNeeded;
        private Facility _facility;
        private Service _service;
        private DisplayService _displayService;
        /// <summary>
        /// Cache snapshot of the facility, read by DiscardChanges to restore FacilityService
        /// values; filled by Refresh.
        /// </summary>
        private Facility _originalFacility;
        private bool _isServiceNameTextBoxFocused;

        private ListCollectionView _displayServicesView;
        private ListCollectionView _roundingFactorView;
        private ListCollectionView _unitOfMeasureView;
        private ListCollectionView _markupRateTypesView;
        private ListCollectionView _discountRateTypesView;

        private readonly Prism.Commands.DelegateCommand<object> _newServiceCommand;
        private readonly Prism.Commands.DelegateCommand<object> _changedServiceCommand;
        private readonly Prism.Commands.DelegateCommand<object> _serviceView_DisplayAllCommand;
        private readonly Prism.Commands.DelegateCommand<object> _serviceView_FilterServicesCommand;
        private readonly Prism.Commands.DelegateCommand<object> _unitOfMeasureChangedCommand;

        private readonly FormulaLookUpViewModel _formulaLookUpViewModel;

        #endregion fields

        #region constructor

        public ServiceViewModel(IEventAggregator eventAggregator, BusinessOrganizationConfigurationService businessOrganizationConfigurationService, ProductServicesService productServicesService, IAdminController controller, SavableViewModelDependencies dependencies, FormulaLookUpViewModel formulaLookUpViewModel)
            : base(dependencies)
        {
            _controller = controller;

            _newServiceCommand = new Prism.Commands.DelegateCommand<object>(OnNewServiceCommand);
            _changedServiceCommand = new Prism.Commands.DelegateCommand<object>(OnChangedServiceCommand);
            _unitOfMeasureChangedCommand = new Prism.Commands.DelegateCommand<object>(OnUnitOfMeasureChanged);
            _serviceView_DisplayAllCommand = new Prism.Commands.DelegateCommand<object>(OnServiceView_DisplayAllCommand);
            _serviceView_FilterServicesCommand = new Prism.Commands.DelegateCommand<object>(OnServiceView_FilterServicesCommand);

            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _productServicesService = productServicesService;

            // Works on a clone so edits to its facility services stay off the controller's current
            // organization until saved.
            _facility = ((BaseEntity)controller.CurrentOrganization).Clone() as Facility;
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.ServicesLockingId, _facility);

            _formulaLookUpViewModel = formulaLookUpViewModel;
            // The formula lookup is initialized once here, not on each Refresh.
            _formulaLookUpViewModel.Initialize();
        }

        #endregion

        #region properties

        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }
        public bool IsServiceNameTextBoxFocused
        {
            get { return _isServiceNameTextBoxFocused; }
            set { Set(ref _isServiceNameTextBoxFocused, value); }
        }

        public bool HideApplyTaxField
        {
            // Read from the system setting on every get; no change notification is raised for it.
            get { return ApplicationModel.SystemSetting.HideApplyTaxField; }
        }

        public bool IsDisplayAll
        {
            get { return _isDisplayAll; }
            // Writes the static field, so a change here is seen by every other instance on its
            // next filter pass.
            set { Set(ref _isDisplayAll, value); }
        }

        public ListCollectionView DisplayServicesView
        {
            get { return _displayServicesView; }
            set { SetObject(ref _displayServicesView, value); }
        }

        public ListCollectionView RoundingFactorView
        {
            get { return _roundingFactorView; }
            set { SetObject(ref _roundingFactorView, value); }
        }

        public ListCollectionView UnitOfMeasureView
        {
            get { return _unitOfMeasureView; }
            set { SetObject(ref _unitOfMeasureView, value); }
        }

        public ListCollectionView MarkupRateTypesView
        {
            get { return _markupRateTypesView; }
            set { SetObject(ref _markupRateTypesView, value); }
        }

        public ListCollectionView DiscountRateTypesView
        {
            get { return _discountRateTypesView; }
            set { SetObject(ref _discountRateTypesView, value); }
        }

        public Service Service
        {
            get { return _service; }
            set { SetObject(ref _service, value); }
        }

        public DisplayService DisplayService
        {
            get { return _displayService; }
            set { SetObject(ref _displayService, value); }
        }

        public Facility Facility
        {
            get { return _facility; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { Set(ref _isEnabled, value); }
        }

        public bool IsNewFilterNeeded
        {
            get { return _isNewFilterNeeded; }
            set { Set(ref _isNewFilterNeeded, value); }
        }

        public bool IsMultipleFacilityMode
        {
            get { return _isMultipleFacilityMode; }
        }

        public FormulaLookUpViewModel FormulaLookUpViewModel
        {
            get { return _formulaLookUpViewModel; }
        }

        #endregion properties

        #region Commands

        public Prism.Commands.DelegateCommand<object> ServiceView_DisplayAllCommand
        {
            get { return _serviceView_DisplayAllCommand; }
        }

        public Prism.Commands.DelegateCommand<object> ServiceView_FilterServicesCommand
        {
            get { return _serviceView_FilterServicesCommand; }
        }

        public Prism.Commands.DelegateCommand<object> NewServiceCommand
        {
            get { return _newServiceCommand; }
        }

        public Prism.Commands.DelegateCommand<object> ChangedServiceCommand
        {
            get { return _changedServiceCommand; }
        }

        public Prism.Commands.DelegateCommand<object> UnitOfMeasureChangedCommand
        {
            get { return _unitOfMeasureChangedCommand; }
        }
        /// <summary>
        /// The setter assumes a row is selected; it marks the view model dirty and re-raises
        /// UnitCostEnabled so bound editors re-query it.
        /// </summary>
        public Formula DisplayServiceUnitCostFormula
        {
            get
            {
                return _displayService?.UnitCostFormula;
            }
            set
            {
                _displayService.UnitCostFormula = value;
                HasChanges = true;
                OnPropertyChanged(() => UnitCostEnabled);
            }
        }

        /// <summary>
        /// Same pattern as the unit cost formula, for the price formula and UnitPriceEnabled.
        /// </summary>
        public Formula DisplayServiceUnitPriceFormula
        {
            get
            {
                return _displayService?.UnitPriceFormula;
            }
            set
            {
                _displayService.UnitPriceFormula = value;
                HasChanges = true;
                OnPropertyChanged(() => UnitPriceEnabled);
            }
        }

        public bool UnitCostEnabled
        {
            get
            {
                // When disabled this returns false without touching _displayService, which may be
                // null then; when enabled, a set UnitCostFormulaId makes the cost read-only, e.g.
                // id null gives true, id present gives false.
                if (IsEnabled)
                    return !_displayService.FacilityService.UnitCostFormulaId.HasValue;
                return false;
            }
        }

        public bool UnitPriceEnabled
        {
            get
            {
                // Mirrors UnitCostEnabled using UnitPriceFormulaId.
                if (IsEnabled)
                    return !_displayService.FacilityService.UnitPriceFormulaId.HasValue;

                return false;
            }
        }

        /// <summary>
        /// Nullable so the binding reads null when nothing is selected; the setter uses
        /// value.Value, so assigning null throws InvalidOperationException.
        /// </summary>
        public bool? CurrentServiceIsAutoAdd
        {
            get { return _displayService?.FacilityService.IsAutoAdd; }
            set
            {
                _displayService.FacilityService.IsAutoAdd = value.Value;
                // Turning auto-add off clears both formulas and re-raises the enabled flags; both
                // formula properties are re-raised either way.
                if (!_displayService.FacilityService.IsAutoAdd)
                {
                    _displayService.UnitCostFormula = null;
                    OnPropertyChanged(() => UnitCostEnabled);
                    _displayService.UnitPriceFormula = null;
                    OnPropertyChanged(() => UnitPriceEnabled);
                }
                OnPropertyChanged(() => DisplayServiceUnitCostFormula);
                OnPropertyChanged(() => DisplayServiceUnitPriceFormula);
            }
        }

        #endregion Commands

        #region abstract Existing methods

        /// <summary>
        /// Inserts in AddNew mode and updates in Edit mode; any other mode keeps the valid result
        /// and goes straight to the facility step.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            var commonService = new CommonService();
            ResultInfo result = ResultInfo.ValidResult;
            var entityToSave = DisplayService.Service;
            if (Mode == Mode.AddNew)
            {
                result = commonService.Insert(entityToSave);
            }
            else if (Mode == Mode.Edit)
            {
                result = commonService.Update(entityToSave);
            }
            if (!result.HasError)
            {
                var facility = Facility;
                if (facility != null)
                {
                    var facilityService = DisplayService.FacilityService;
                    // Rows created by Initialize_DisplayServicesView for services the facility
                    // lacked are not in the collection yet and get added here on the first save;
                    // new services from OnNewServiceCommand are already present, and this Id check
                    // keeps them from being added twice.
                    if (!facility.FacilityServices.Any(fs => fs.Id == facilityService.Id))
                    {
                        facility.FacilityServiceCollection.Add(facilityService);
                    }
                    // The facility is updated even when nothing was added, and its result replaces
                    // the service result.
                    result = commonService.Update(facility);
                }
            }
            return result;
        }

        protected override void PostSave(ResultInfo info)
        {
            base.PostSave(info);
            // Applies any deferred filter only after base PostSave has run.
            RefreshGridAfterSave();
        }

        public void Refresh()
        {
            // Snapshot taken before anything else so DiscardChanges has cached values to copy
            // back.
            _originalFacility = EntityCacheFactory.Instance.GetCache<Facility>().GetValue(_facility.Id);
            _isMultipleFacilityMode = !_controller.IsSingleFacility;

            // Services are loaded onto the facility only when it has none yet, so a second Refresh
            // keeps the in-memory ones.
            if (!_facility.FacilityServices.Any())
                _businessOrganizationConfigurationService.GetServicesByFacility(_facility);

            RoundingFactorView = new ListCollectionView(Enum.GetValues(typeof(RoundingFactor)));
            UnitOfMeasureView = new ListCollectionView(Enum.GetValues(typeof(UnitOfMeasure)));
            var rateTypeManager = ManagerBCMapper.Instance.GetManagerBC<RateTypeManagerBC, RateType>();

            MarkupRateTypesView = rateTypeManager.GetMarkupRateTypesByOrganization(_facility);
            DiscountRateTypesView = rateTypeManager.GetDiscountRateTypesByOrganization(_facility);
            // false reloads the service clones from the manager and applies the filter.
            Initialize_DisplayServicesView(false);
            // Runs after the rebuild, so it picks up the newly created _services collection
            // together with the facility.
            var entities = new BaseEntity[] { _facility }.Concat(_services).ToList();
            _controller.RefreshModels(entities, this);
        }

        protected override object GetModel()
        {
            return Service;
        }

        public override void DiscardChanges()
        {
            // Nothing happens unless a row and its service are both selected.
            if (DisplayService != null && Service != null)
            {

                if (Mode == Mode.AddNew)
                {
                    // Index taken before removal so the previous row is still at currentIndex - 1;
                    // e.g. a new row at index 4 leaves index 3 selected, while index 0 or -1
                    // clears the selection.
                    var currentIndex = _displayServices.IndexOf(DisplayService);
                    _services.Remove(Service);
                    _facility.FacilityServiceCollection.Remove(DisplayService.FacilityService);
                    _displayServices.Remove(DisplayService);
                    DisplayService = currentIndex > 0 ? _displayServices[currentIndex - 1] : null;
                }
                else if (Mode == Mode.Edit)
                {
                    var entityCache = EntityCacheFactory.Instance.GetCache<Service>();
                    // Deep-copies the cached service over the working clone, undoing unsaved edits
                    // in place so bindings keep the same object.
                    ManagerBCHelper.DeepCopy(entityCache.GetValue(Service.Id), DisplayService.Service, entityCache);

                    // A facility service missing from the snapshot (one created only for display)
                    // is left as is; only its service is restored.
                    var facilityServicesCache = _originalFacility.FacilityServices.FirstOrDefault(fs => fs.Id == this.DisplayService.FacilityService.Id);
                    if (facilityServicesCache != null)
                    {
                        ManagerBCHelper.DeepCopy(facilityServicesCache, DisplayService.FacilityService, EntityCacheFactory.Instance.GetCache<FacilityService>());
                        // Formulas are reset and all four dependent properties re-raised so the
                        // editors show the restored values.
                        DisplayService.ResetFormulas();
                        OnPropertyChanged(() => DisplayServiceUnitCostFormula);
                        OnPropertyChanged(() => DisplayServiceUnitPriceFormula);
                        OnPropertyChanged(() => UnitCostEnabled);
                        OnPropertyChanged(() => UnitPriceEnabled);
                    }
                }
            }
        }

        #endregion

        #region Existing methods override

        protected override void PostDelete(ResultInfo resultInfo)
        {
            // Local collections are pruned only when the delete succeeded, and before base
            // PostDelete runs.
            if (!resultInfo.HasError)
            {
                _services.Remove(Service);
                _facility.FacilityServiceCollection.Remove(DisplayService.FacilityService);
                _displayServices.Remove(DisplayService);

            }
            base.PostDelete(resultInfo);
        }

        protected override ResultInfo DoDelete()
        {
            var commonService = new CommonService();
            var entityToDelete = DisplayService.Service;
            // After the service is deleted, its FacilityService is removed from every facility
            // under the operating company.
            var resultInfo = commonService.Delete(entityToDelete);
            if (!resultInfo.HasError)
                CleanFacilityService(ApplicationModel.OperatingCompany, entityToDelete.Id);
            return resultInfo;
        }

        /// <summary>
        /// Walks the organization tree from the given node; null stops the walk.
        /// </summary>
        private void CleanFacilityService(IOrganization org, Guid removedServiceId)
        {
            if (org == null)
                return;

            // A facility is fully realized before its collection is searched, and at most the
            // first matching FacilityService is removed; any other organization recurses into a
            // snapshot of its children, with the trailing ToArray forcing the lazy Select to run.
            if (org.IsFacility)
            {
                Facility fac = (Facility)org;
                ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().FullyRealizeFacility(fac);
                FacilityService fs = fac.FacilityServiceCollection.FirstOrDefault(fsItem => fsItem.ServicesId.Equals(removedServiceId));
                if (fs != null)
                    fac.FacilityServiceCollection.Remove(fs);
            }
            else
            {
                ((org as LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization).ChildOrganizations).
                                                                                                       ToArray().Select(o => { CleanFacilityService(o, removedServiceId); return o; }).ToArray();
            }
        }

        private void InitializeServicesData()
        {
            // Clears the old instance before it is replaced by the sorted copy below.
            _services.Clear();
            foreach (var service in ManagerBCMapper.Instance.GetManagerBC<ServiceManagerBC, Service>().GetAllItems())
            {
                _services.Add(service.Clone() as Service);
            }
            // Sorted by name with the default string comparer, e.g. Labor and Crating become
            // Crating, Labor.
            _services = new EntityCollection<Service>(_services.OrderBy(service => service.Name));
        }

        #endregion Existing methods Override

        #region private methods

        /// <summary>
        /// isRefreshOnly true reuses the existing service clones and skips reapplying the filter;
        /// Refresh passes false.
        /// </summary>
        private void Initialize_DisplayServicesView(bool isRefreshOnly)
        {
            _displayServices.Clear();
            if (!isRefreshOnly)
                InitializeServicesData();

            foreach (var service in _services)
            {
                DisplayService displayService = null;
                // Matched by service id; when the facility has no entry, a zero-priced
                // FacilityService is built for display only and is not added to the facility until
                // DoSave.
                FacilityService facilityService = _facility.FacilityServices.FirstOrDefault(fs => fs.ServicesId == service.Id);
                if (facilityService == null)
                {
                    facilityService = new FacilityService(Facility.Id, service.Id)
                    {
                        UnitCost = 0,
                        UnitPrice = 0
                    };
                }
                displayService = new DisplayService(facilityService, service);
                _displayServices.Add(displayService);
            }

            // A new view is created on each rebuild, so bindings receive a new instance via
            // SetObject.
            DisplayServicesView = new ListCollectionView(_displayServices);

            if (!isRefreshOnly)
                SetServiceList();

            // Selects the first visible row and runs the selection logic; with an empty view
            // CurrentItem is null and the selection is cleared.
            DisplayServicesView.MoveCurrentToFirst();
            OnChangedServiceCommand(DisplayServicesView.CurrentItem);
        }

        private void SetServiceList()
        {
            if (DisplayServicesView != null)
            {
                // ListCollectionView throws if Filter is changed during an edit or add, so pending
                // edits are committed first.
                if (DisplayServicesView.IsEditingItem)
                    DisplayServicesView.CommitEdit();
                if (DisplayServicesView.IsAddingNew)
                    DisplayServicesView.CommitNew();

                // A null filter shows every row; otherwise FilterServices hides inactive rows and
                // rows of other facilities.
                DisplayServicesView.Filter = !_isDisplayAll ? FilterServices : (Predicate<object>)null;
                // If the selected row is inactive and now hidden, the first entry of the
                // underlying list is selected, not the first visible one.
                if (DisplayService != null && !DisplayService.FacilityService.IsActive && !_isDisplayAll && _displayServices.Any())
                {
                    DisplayService = _displayServices[0];
                }
            }
        }

        private bool FilterServices(object item)
        {
            // Anything that is not a DisplayService is hidden.
            var displayService = item as DisplayService;
            var displayThisItem = false;
            if (displayService != null)
            {
                // A row shows only when the service and its facility service are both active and
                // the facility service belongs to this facility.
                displayThisItem = displayService.Service.IsActive && displayService.FacilityService.IsActive
                                && displayService.FacilityService.FacilitiesId == Facility.Id;
            }
            return displayThisItem;
        }

        private void OnNewServiceCommand(object parameter)
        {
            // Returns early when SaveChangesConfirmation reports true for pending changes.
            if (SaveChangesConfirmation())
                return;

            // Needs the enum views filled by Refresh and a facility; otherwise nothing is created.
            if (UnitOfMeasureView.Count <= 0 || RoundingFactorView.Count <= 0 || _facility == null) return;

            // Defaults are the first enum values in the views, which Enum.GetValues orders by
            // underlying value.
            var defaultUnitOfMeasure = (UnitOfMeasure)UnitOfMeasureView.GetItemAt(0);
            var defaultRoundingFactor = (RoundingFactor)RoundingFactorView.GetItemAt(0);
            Service = _productServicesService.CreateEntity(defaultUnitOfMeasure, defaultRoundingFactor);

            // The new facility service starts active with zero cost and price, and its tax flag
            // comes from the system setting.
            var facilityService = new FacilityService(Facility.Id, Service.Id)
            {
                IsActive = true,
                UnitCost = 0,
                UnitPrice = 0,
                CanApplyTax = ApplicationModel.SystemSetting.IsTaxOnFreightNewCompany
            };
            var displayService = new DisplayService(facilityService, Service);
            // The new entry is added to the facility, the service list and the rows so
            // DiscardChanges and PostDelete can remove it from all three.
            _facility.FacilityServiceCollection.Add(facilityService);
            _services.Add(Service);
            _displayServices.Add(displayService);
            DisplayServicesView.MoveCurrentTo(displayService);
            SetServiceList();
        }

        private void OnChangedServiceCommand(object parameter)
        {
            // A null selection clears both the row and the service and leaves Mode and IsEnabled
            // unchanged.
            if (parameter == null)
            {
                DisplayService = null;
                Service = null;
                return;
            }

            var selectedService = parameter as DisplayService;
            var selectedServiceIndex = _displayServices.IndexOf(selectedService);

            // Switching to a different row with unsaved edits asks first; if the prompt returns
            // true, the view is moved back to the current row and the switch is abandoned.
            if (selectedService != DisplayService && SaveChangesConfirmation(() => _displayServicesView.MoveCurrentTo(DisplayService)))
                return;

            // The row is looked up in _displayServices, so a parameter that is not in it leaves
            // the previous selection in place.
            if (selectedServiceIndex >= 0)
            {
                DisplayService = _displayServices[selectedServiceIndex];
                if (DisplayService != null)
                {
                    DisplayServicesView.MoveCurrentTo(DisplayService);
                    OnPropertyChanged(() => DisplayServiceUnitCostFormula);
                    OnPropertyChanged(() => DisplayServiceUnitPriceFormula);
                    OnPropertyChanged(() => CurrentServiceIsAutoAdd);
                }
            }

            // Editing is enabled only while a row is selected, and the enabled flags are re-raised
            // because they depend on it.
            IsEnabled = DisplayService != null;
            OnPropertyChanged(() => UnitCostEnabled);
            OnPropertyChanged(() => UnitPriceEnabled);

            if (IsEnabled)
                Service = DisplayService.Service;
            else
                Service = null;

            // A service missing from the entity cache has never been saved, so it is treated as
            // new.
            Mode = Mode.Edit;
            if (Service != null && EntityCacheFactory.Instance.GetCache<Service>().GetValue(Service.Id) == null)
                Mode = Mode.AddNew;

            // A new service is always dirty so it can be saved; an existing dirty flag is kept.
            HasChanges = HasChanges || Mode == Mode.AddNew;
            IsServiceNameTextBoxFocused = Mode == Mode.AddNew;
        }

        private void OnUnitOfMeasureChanged(object parameter)
        {
            // A service whose unit of measure is NA always gets rounding None.
            if (DisplayService != null && DisplayService.Service.UnitOfMeasure == UnitOfMeasure.NA)
                DisplayService.Service.RoundingFactor = RoundingFactor.None;
        }

        private void OnServiceView_DisplayAllCommand(object parameter)
        {
            // When the prompt returns true, the action flips IsDisplayAll and the filter is not
            // reapplied.
            if (SaveChangesConfirmation(() => IsDisplayAll = !_isDisplayAll))
                return;
            SetServiceList();
        }

        private void OnServiceView_FilterServicesCommand(object parameter)
        {
            // Marks the view model dirty and defers the filter until the next save or confirmation
            // prompt.
            HasChanges = true;
            IsNewFilterNeeded = true;
        }

        private bool SaveChangesConfirmation(Action cancelAction = null)
        {
            var cancelSave = false;
            // Prompts only when there are changes and a row is selected; otherwise it returns
            // false and the caller proceeds.
            if (HasChanges && DisplayService != null)
            {
                var isFilterNeeded = IsNewFilterNeeded;
                // The pending filter flag is cleared while CancelChanges runs, so
                // RefreshGridAfterSave, if reached meanwhile, does not refilter; it is restored
                // and applied once afterwards.
                IsNewFilterNeeded = false;
                if (CancelChanges())
                {
                    if (cancelAction != null)
                        cancelAction();
                    cancelSave = true;
                }
                IsNewFilterNeeded = isFilterNeeded;
                if (IsNewFilterNeeded)
                {
                    SetServiceList();
                    IsNewFilterNeeded = false;
                }
            }
            return cancelSave;
        }

        public void RefreshGridAfterSave()
        {
            // Applies a deferred filter once and clears the flag so it is not applied again.
            if (IsNewFilterNeeded)
            {
                IsNewFilterNeeded = false;
                SetServiceList();
            }
        }

        #endregion private methods

        #region IPreRequisiteEntityDependency

        public Type[] EntityTypes
        {
            get
            {
                // These entity types are listed as prerequisites that this view depends on.
                var types = new List<Type>() 
                { 
                    typeof(IConfigurationBlock), 
                    typeof(IOrganization), 
                    typeof(WorkStation),
                    typeof(WorkStationCapacity),
                    typeof(LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.LaborCostSchemeFacility),
                    typeof(MaterialCostCategoryFacility),
                    typeof(DeliveryCostToArea),
                    typeof(PricingSetting),
                    typeof(LormeNix.Administration.BusinessEntities.TrackingPoints.TrackingPointFacility),
                    typeof(EmailAddress),
                    typeof(PostalAddress),
                    typeof(PhoneNumber)
                };
                return types.ToArray();
            }
        }

        #endregion IPreRequisiteEntityDependency

        #region ISyncOnDemand Members

        public bool InclusiveIndication
        {
            // Always false.
            get { return false; }
        }

        #endregion
    }
}
