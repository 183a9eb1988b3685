/*
 * Drives the material costing screen: it keeps the chosen material category, cost category,
 * effective date, consider group, assigned filter and facility, and hands the material grid to one
 * of two child cost view models, picking the length one for stock-length categories and the single
 * one for the rest. Cost categories, effective dates and product costs are edited in place on the
 * selected block's collections, so each command changes shared model state and then raises the
 * property notifications the bindings need. The constructor runs Initialize, and InitModel must
 * then be given the view before any command that scrolls or focuses its controls. Copy and paste
 * move costs through the clipboard under a per-process format, XML import and the add-material
 * dialog load costs from outside, and DoSave commits everything and releases extra soft locks.
 * RefreshView reruns the same setup while keeping the current cost category and effective date.
 */
namespace LormeNix.Materials.View
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Microsoft.Win32;

    using global::Prism.Commands;
    using global::Prism.Events;

    using LormeNix.Common.BusinessManagers;
    using LormeNix.Common.UI.Navigation;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.EntityType.BusinessEntities;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.UI.Validation.Rules;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Materials.API;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using LormeNix.Materials.Model.Costing;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.Materials.Security;
    using LormeNix.Materials.View.Rules;
    using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
    using LormeNix.MaterialManagement.BusinessManagers;
    using LormeNix.MaterialManagement.BusinessModel;
    using LormeNix.MaterialManagement.Resources;
    using LormeNix.Infrastructure.SoftLocking.Entity;

    using Unity;

    using static LormeNix.Foundation.UI.Controls.MessageBoxEx;

    /// <summary>The costing view model.</summary>
    public sealed class CostingViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
    {
        #region Fields

        /// <summary>
        /// Used to resolve the two child cost view models and the add-material window.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// Set only by InitModel; the cost category commands scroll its list boxes and focus its
        /// name text box through it, and RefreshView does nothing while it is still null.
        /// </summary>
        private CostingView _view;

        // Material Categories

        private MaterialCategoryHandle[] _materialCategories;
        /// <summary>
        /// Backing field for SelectedMaterialCategory; it decides which child cost view model is
        /// active and scopes the consider groups and the property type caches.
        /// </summary>
        private MaterialCategoryHandle _selectedMaterialCategory;

        // Assigned Filters

        private CostAssignedFilter _selectedCostAssignedFilter;

        // Consider Groups

        private List<ConsiderGroupItem> _considerGroups;
        /// <summary>
        /// Rebuilt by BuildConsiderGroups; its ConsiderGroupID is handed to the add-material
        /// dialog, so it must be set before that command runs.
        /// </summary>
        private ConsiderGroupItem _selectedConsiderGroup;

        /// <summary>
        /// The active child, always one of the two fields below; every reload, filter update and
        /// material selection goes through it.
        /// </summary>
        private ICostViewModel _costViewModel;

        /// <summary>
        /// Both children are resolved once and told about every material category change, so
        /// switching categories only changes which one CostViewModel exposes.
        /// </summary>
        private LengthCostViewModel _lengthCostViewModel;
        private SingleCostViewModel _singleCostViewModel;

        // Add Material From Costing flag

        private bool _hasAddMaterialFromCostingChanges;

        // Multi-Facility Mode

        private bool _useMultiFacilityMode;
        /// <summary>
        /// Backing field written both by the public setter and directly by
        /// OnFacilitySelectionChanged.
        /// </summary>
        private FacilityItem _selectedFacility;
        /// <summary>
        /// The first item is treated as the business facility: OnFacilitySelectionChanged uses it
        /// as the fallback choice and DoSave skips it when collecting facilities to push changes
        /// to.
        /// </summary>
        private ObservableCollection<FacilityItem> _facilities;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor for the <see cref="CostingViewModel" /> class.
        /// </summary>
        public CostingViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies) : base(eventAggregator, dependencies, modifier, shellId)
        {
            // Initialize and nearly every property read through this static handle, so
            // construction stops here rather than failing later on a null.
            if (MMSController.DataHandle == null)
            {
                throw new ArgumentNullException("controller.DataHandle");
            }

            // Assigned before Initialize, which resolves the child view models through the
            // container.
            _container = container ?? throw new ArgumentNullException("container");

            // Sets the material category, the active child view model, the filter, a placeholder
            // consider group list and a default cost category.
            Initialize();

            // Receives the facility item whose check state just changed.
            this.FacilitySelectionChangedCommand = new DelegateCommand<FacilityItem>(this.OnFacilitySelectionChanged);

            // Add Cost Category

            this.AddCostCategoryCommand = new DelegateCommand(this.OnAddCostCategory);

            // Copy Cost Category

            this.CopyCostCategoryCommand = new DelegateCommand(this.OnCopyCostCategory);

            // Delete Cost Category

            this.DeleteCostCategoryCommand = new DelegateCommand(this.OnDeleteCostCategory);

            // Add Effective Date

            this.AddEffectiveDateCommand = new DelegateCommand(this.OnAddEffectiveDate);

            // Edit Effective Date

            this.EditEffectiveDateCommand = new DelegateCommand(this.OnEditEffectiveDate);

            // Delete Effective Date

            this.DeleteEffectiveDateCommand = new DelegateCommand(this.OnDeleteEffectiveDate);

            // Copy Material Costs

            this.CopyMaterialCostsCommand = new DelegateCommand(this.OnCopyMaterialCosts);

            // Paste Material Costs

            this.PasteMaterialCostsCommand = new DelegateCommand(this.OnPasteMaterialCosts);

            // Add Material From Costing

            this.AddMaterialFromCostingCommand = new DelegateCommand(this.OnAddMaterialFromCosting);

            // Import Material Costs

            this.ImportMaterialCostsCommand = new DelegateCommand(this.OnImportMaterialCosts);

            // Lock zone & Org Id

            this.LockZone = MaterialSoftLock.LockingZone.MaterialCosting;
            // Together with LockZone this names the soft lock the base class manages for this
            // screen.
            this.LockOrganizationId = _modifier.OrganizationId;
        }

        #endregion Constructors

        #region IModelRefresher Members

        /// <summary>
        /// Gets MaterialNavigationEnum.
        /// </summary>
        public override MaterialNavigationEnum MaterialNavigationId => MaterialNavigationEnum.MaterialCosting;

        /// <summary>
        /// Passed to the permission checks and to the facility lookup in InitModel.
        /// </summary>
        public IList<Guid> Qualifiers => MMSController.DataHandle.Qualifiers;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the curent board model display name.
        /// </summary>
        public string ModelDisplayName => Resource.Navigation_MaterialCosting;

        /// <summary>
        /// Name reported for this screen.
        /// </summary>
        public override string TelemetryScreenName => "Material Costing";

        /// <summary>
        /// Data holds the material categories and facility costings; Block is the selected block,
        /// whose collections hold cost categories, inventory and consider groups.
        /// </summary>
        internal DataHandle Data => MMSController.DataHandle;

        internal BlockHandle Block => MMSController.DataHandle.SelectedBlockHandle;

        public string MaterialCategoryLabel => Resource.MaterialCategoryLabel;

        /// <summary>
        /// Only the non-obsolete categories captured by Initialize.
        /// </summary>
        public IEnumerable<MaterialCategoryHandle> MaterialCategories => _materialCategories;

        /// <summary>
        /// Changing the material category saves the outgoing child's customization, points both
        /// children and the shared collection at the new category, rebuilds consider groups, resets
        /// the filter and swaps in the matching child before restoring its customization. Null
        /// throws and the same value does nothing.
        /// </summary>
        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get => _selectedMaterialCategory;
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("SelectedMaterialCategory");
                }
                if (value == _selectedMaterialCategory)
                {
                    return;
                }

                // Runs while the old category is still current, so the outgoing child saves its
                // customization under that category.
                _costViewModel.PersistCustomizationControlsByMaterialCategory();

                _selectedMaterialCategory = value;
                // Writes into the shared collection's selection, which DoSave also keeps in step.
                this.Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
                this.OnPropertyChanged("SelectedMaterialCategory");

                // Both children are updated even though only one is shown, so either can be
                // swapped in without extra setup.
                _lengthCostViewModel.SelectedMaterialCategory = value;
                _singleCostViewModel.SelectedMaterialCategory = value;
                // Consider groups depend on the material category; without keepSelected the
                // selection goes to the first item of the new list.
                this.BuildConsiderGroups();

                // Set on the backing field, so no UpdateFilteredMaterials call runs on the
                // outgoing child; the notification alone refreshes the binding.
                _selectedCostAssignedFilter = CostAssignedFilter.Both;
                this.OnPropertyChanged("SelectedCostAssignedFilter");

                // Stock-length categories get the length child and the rest the single child,
                // matching the choice made in Initialize.
                this.CostViewModel = _selectedMaterialCategory.IsStockLength ? _lengthCostViewModel : (ICostViewModel)_singleCostViewModel;

                // Runs after the swap, so the restore happens on the newly active child.
                _costViewModel.RestoreCustomizationControlsByMaterialCategory();
            }
        }

        /// <summary>
        /// Builds a fresh copy on every read, so raising the MaterialCostCategories notification
        /// hands the binding a new list.
        /// </summary>
        public List<CostCategoryHandle> MaterialCostCategories => new List<CostCategoryHandle>(this.Block.CostCategoryCollection);

        /// <summary>
        /// While time-entry errors are present the change is refused: a deferred call at
        /// ContextIdle priority first sets and notifies the clicked value and then the old one,
        /// driving a list box that had already moved back to the old item, and then focuses the
        /// name text box. Otherwise OnSelectedCostCategoryChanged applies the change.
        /// </summary>
        public CostCategoryHandle SelectedCostCategory
        {
            get => this.SelectedCostCategoryHandle;
            set
            {
                if (value == this.SelectedCostCategoryHandle)
                {
                    return;
                }

                if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
                {
                    // Captured now, because the deferred call runs later and restores this value.
                    var tempSelectedCostCatHandle = this.SelectedCostCategoryHandle;

                    _view.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            this.SelectedCostCategoryHandle = value;
                            this.OnPropertyChanged("SelectedCostCategory");
                            this.SelectedCostCategoryHandle = tempSelectedCostCatHandle;
                            this.OnPropertyChanged("SelectedCostCategory");
                            _view._costCategoryNameTextBox.Focus();
                        }), DispatcherPriority.ContextIdle);

                    return;
                }

                // Updates the selection, the dependent notifications and the material list
                // together.
                this.OnSelectedCostCategoryChanged(value);
            }
        }

        /// <summary>
        /// The selection lives on the block's cost category collection, so it is shared with any
        /// other code that reads that collection.
        /// </summary>
        private CostCategoryHandle SelectedCostCategoryHandle
        {
            get=> Block.CostCategoryCollection.Selected;
            set => Block.CostCategoryCollection.Selected = value;
        }

        public bool IsCostCategoryPresent => this.SelectedCostCategoryHandle != null;

        /// <summary>
        /// Reads false when no category is selected. Setting true first clears IsDefault on every
        /// category, so after the loop only the selected one is default; setting false just clears
        /// the selected one. With no category selected the setter does nothing and raises no
        /// notification.
        /// </summary>
        public bool IsDefaultCostCategory
        {
            get => this.IsCostCategoryPresent ? this.SelectedCostCategoryHandle.IsDefault : false;
            set
            {
                if (this.IsCostCategoryPresent)
                {
                    if (value)
                    {
                        foreach (var costCategory in this.Block.CostCategoryCollection)
                        {
                            if (costCategory.IsDefault)
                            {
                                costCategory.IsDefault = false;
                            }
                        }
                    }

                    this.SelectedCostCategoryHandle.IsDefault = value;
                    this.OnPropertyChanged("IsDefaultCostCategory");
                }
            }
        }

        /// <summary>
        /// Returns a fresh copy of the selected category's dates, or an empty list when no category
        /// is selected.
        /// </summary>
        public List<EffectiveDateHandle> CostEffectiveDates
        {
            get
            {
                if (this.SelectedCostCategoryHandle != null)
                {
                    return new List<EffectiveDateHandle>(this.SelectedCostCategoryHandle.EffectiveDateCollection);
                }

                return new List<EffectiveDateHandle>();
            }
        }

        /// <summary>
        /// Costs are stored per effective date, so a new selection makes the active child reload
        /// its materials.
        /// </summary>
        public EffectiveDateHandle SelectedEffectiveDate
        {
            get => this.SelectedEffectiveDateHandle;
            set
            {
                if (value == this.SelectedEffectiveDateHandle)
                {
                    return;
                }

                this.SelectedEffectiveDateHandle = value;
                this.OnPropertyChanged("SelectedEffectiveDate");

                this._costViewModel.ReloadMaterials();
            }
        }

        /// <summary>
        /// Reads null when no category is selected, and the setter is ignored in that case.
        /// </summary>
        private EffectiveDateHandle SelectedEffectiveDateHandle
        {
            get =>this.SelectedCostCategoryHandle?.EffectiveDateCollection.Selected;
            set {
                if (this.IsCostCategoryPresent)
                {
                    this.SelectedCostCategoryHandle.EffectiveDateCollection.Selected = value;
                }
            }
        }

        /// <summary>
        /// The format name carries the process id, so only costs copied by this same process are
        /// offered for pasting.
        /// </summary>
        public bool CanPasteMaterialCosts => Clipboard.ContainsData(this.GetClipboardFormatString());

        /// <summary>
        /// True only when the current user holds the Create privilege for all three permissions;
        /// the loop stops at the first one that is missing.
        /// </summary>
        public bool IsAddMaterialsFromCostingPermitted
        {
            get
            {
                bool hasPermissions = true;

                foreach (MaterialPermission perm in new[] { MaterialPermission.InventoryAssignment, MaterialPermission.MaterialListSetup, MaterialPermission.MaterialCosting })
                {
                    Privilege privilege = SecurityHelper.GetCurrentUserPrivileges(perm, Qualifiers);
                    if (!privilege.HasFlag(Privilege.Create))
                    {
                        hasPermissions = false;
                        break;
                    }
                }

                return hasPermissions;
            }
        }

        /// <summary>
        /// Both headers format the selected effective date's DateTime into resource templates;
        /// OnContextMenuOpening raises their notifications.
        /// </summary>
        public string CostCategoryContextMenuCopyHeader => string.Format(Resource.ContextMenuCopyFrom, this.SelectedEffectiveDate.DateTime);

        public string CostCategoryContextMenuPasteHeader => string.Format(Resource.ContextMenuPasteTo, this.SelectedEffectiveDate.DateTime);

        public IEnumerable<CostAssignedFilter> CostAssignedFilters => CostAssignedFilter.Filters;

        /// <summary>
        /// The filtered material list is rebuilt only when SetObject reports a change.
        /// </summary>
        public CostAssignedFilter SelectedCostAssignedFilter
        {
            get => _selectedCostAssignedFilter;
            set
            {
                if (this.SetObject(ref _selectedCostAssignedFilter, value, "SelectedCostAssignedFilter"))
                {
                    _costViewModel.UpdateFilteredMaterials();
                }
            }
        }

        public List<ConsiderGroupItem> ConsiderGroups => _considerGroups;

        /// <summary>
        /// As with the assigned filter, the active child refilters only when the value actually
        /// changes.
        /// </summary>
        public ConsiderGroupItem SelectedConsiderGroup
        {
            get => _selectedConsiderGroup;
            set
            {
                if(this.SetObject(ref _selectedConsiderGroup, value, "SelectedConsiderGroup"))
                {
                    _costViewModel.UpdateFilteredMaterials();
                }
            }
        }

        /// <summary>
        /// The setter is private; only the SelectedMaterialCategory setter switches the child after
        /// construction.
        /// </summary>
        public ICostViewModel CostViewModel
        {
            get => _costViewModel;
            private set => this.SetObject(ref _costViewModel, value, "CostViewModel");
        }

        public bool UseMultipleFacilityMode
        {
            get => _useMultiFacilityMode;
            private set { this.Set(ref _useMultiFacilityMode, value, "UseMultipleFacilityMode"); }
        }

        public FacilityItem SelectedFacility
        {
            get => _selectedFacility;
            set { this.SetObject(ref _selectedFacility, value, "SelectedFacility"); }
        }
        /// <summary>
        /// Replaced as a whole by InitModel.
        /// </summary>
        public ObservableCollection<FacilityItem> Facilities
        {
            get => _facilities;
            private set
            {
                this.SetObject(ref _facilities, value, "Facilities");
            }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Facility check boxes send the toggled item here rather than through SelectedFacility.
        /// </summary>
        public DelegateCommand<FacilityItem> FacilitySelectionChangedCommand { get; private set; }

        /// <summary>
        /// Gets the AddCostCategoryCommand.
        /// </summary>
        public DelegateCommand AddCostCategoryCommand { get; private set; }

        /// <summary>
        /// Gets the CopyCostCategoryCommand.
        /// </summary>
        public DelegateCommand CopyCostCategoryCommand { get; private set; }

        /// <summary>
        /// Gets the DeleteCostCategoryCommand.
        /// </summary>
        public DelegateCommand DeleteCostCategoryCommand { get; private set; }

        /// <summary>
        /// Gets the AddEffectiveDateCommand.
        /// </summary>
        public DelegateCommand AddEffectiveDateCommand { get; private set; }

        /// <summary>
        /// Gets the EditEffectiveDateCommand.
        /// </summary>
        public DelegateCommand EditEffectiveDateCommand { get; private set; }

        /// <summary>
        /// Gets the DeleteEffectiveDateCommand.
        /// </summary>
        public DelegateCommand DeleteEffectiveDateCommand { get; private set; }

        /// <summary>
        /// Gets the CopyMaterialCostsCommand.
        /// </summary>
        public DelegateCommand CopyMaterialCostsCommand { get; private set; }

        /// <summary>
        /// Gets the PasteMaterialCostsCommand.
        /// </summary>
        public DelegateCommand PasteMaterialCostsCommand { get; private set; }

        /// <summary>
        /// Gets the AddMaterialFromCostingCommand.
        /// </summary>
        public DelegateCommand AddMaterialFromCostingCommand { get; private set; }

        /// <summary>
        /// Gets the ImportMaterialCostsCommand.
        /// </summary>
        public DelegateCommand ImportMaterialCostsCommand { get; private set; }

        #endregion Commands

        #region Public Methods

        /// <summary>
        /// Writes the new selection, notifies every property derived from it (the date list and the
        /// selected date come from the new category), and reloads the active child's materials.
        /// Only RefreshView passes isRefreshingView, which also rebuilds the selected material
        /// category's property type cache.
        /// </summary>
        private void OnSelectedCostCategoryChanged(CostCategoryHandle value, bool isRefreshingView = false)
        {
            this.SelectedCostCategoryHandle = value;

            this.OnPropertyChanged("SelectedCostCategory");
            this.OnPropertyChanged("IsCostCategoryPresent");
            this.OnPropertyChanged("IsDefaultCostCategory");
            this.OnPropertyChanged("CostEffectiveDates");
            this.OnPropertyChanged("SelectedEffectiveDate");

            // A cast that does not match the category's type gives null and its call is skipped;
            // the user-defined kind needs the data's property type collection.
            if (isRefreshingView)
            {
                (this._selectedMaterialCategory as OddSizeCategoryHandle)?.BuildPropertyTypeCache();
                (this._selectedMaterialCategory as HybridCategoryHandle)?.BuildPropertyTypeCache();
                (this._selectedMaterialCategory as UserDefinedMaterialCategoryHandle)?.BuildPropertyTypeCache(Data.PropertyTypeCollection);
            }

            // Runs last, so the reload sees the new cost category and its selected effective date.
            this._costViewModel.ReloadMaterials();
        }

        /// <summary>
        /// Call when the View's context menu is opened.
        /// </summary>
        public void OnContextMenuOpening()
        {
            // These properties are computed and notified nowhere else, so the menu reflects the
            // clipboard and the effective date at the moment it opens.
            this.OnPropertyChanged("CanPasteMaterialCosts");
            this.OnPropertyChanged("CostCategoryContextMenuCopyHeader");
            this.OnPropertyChanged("CostCategoryContextMenuPasteHeader");
        }

        /// <summary>
        /// Add Material From Costing Command submitted.
        /// </summary>
        internal void OnAddMaterialFromCosting()
        {
            // The dialog needs the MaterialSearch zone as well; isNewlyLocked tells whether this
            // call took the lock or it was already held.
            var cCatLock = MaterialSoftLock.Instance.LockAdditionalZone(out bool isNewlyLocked, MaterialSoftLock.LockingZone.MaterialSearch);

            // A null lock means none could be obtained, so there is no holder to name in the
            // message.
            if (cCatLock == null)
            {
                MessageBoxEx.ShowErrorMessage(string.Format(Resource.MMS_SoftLockingMessage_PleaseTryAgain, string.Empty));
                return;
            }

            // Held by someone else: the message names the holder, and the handle is released
            // before returning.
            if (!cCatLock.IsLocked)
            {
                MessageBoxEx.ShowErrorMessage(string.Format(Resource.MMS_SoftLockingMessage_PleaseTryAgain, cCatLock.LockInfo));
                MaterialSoftLock.Instance.UnlockAdditionalZone(cCatLock);
                return;
            }

            var addMatsWindow = _container.Resolve<AddMaterialFromCosting>();

            // The dialog works on the current material category and consider group;
            // BuildConsiderGroups sets the group, so it is not null here.
            addMatsWindow.ViewModel.Initialize(addMatsWindow, this.SelectedMaterialCategory, this.SelectedConsiderGroup.ConsiderGroupID);

            MaterialManagementUIHelpers.SetParentWinHnd(addMatsWindow, IntPtr.Zero);

            // On OK the lock is kept, because the dialog's changes are only saved; DoSave or
            // RefreshView releases it through UnlockAllAdditionalZones.
            if (addMatsWindow.ShowDialog() == true)
            {
                addMatsWindow.ViewModel.SaveChanges();
                this.HasChanges = true;
                // Makes DoSave report facility costing and material changes on top of the usual
                // materials flag.
                _hasAddMaterialFromCostingChanges = true;

                // New materials can change the consider groups; keepSelected keeps the current
                // group by its text.
                this.BuildConsiderGroups(true);

                _costViewModel.LoadMaterials();

                // Collects the entity ids of the materials the dialog created so the grid can
                // select them after the reload.
                var newMatIds = new HashSet<Guid>(addMatsWindow.ViewModel.NewMaterialKeys.Select(mk => mk.EntityID));

                _costViewModel.SelectMaterials(newMatIds);

            }
            else
            {
                // On cancel the lock is released only if this call took it, so a lock from an
                // earlier accepted dialog stays held.
                if (isNewlyLocked)
                {
                    MaterialSoftLock.Instance.UnlockAdditionalZone(cCatLock);
                }
            }
        }

        /// <summary>
        /// Import Material Costs Command submitted.
        /// </summary>
        private void OnImportMaterialCosts()
        {
            // Only XML files are offered; the filter's label comes from a resource.
            var dlg = new OpenFileDialog { Filter = Resource.XmlFile_filter + " (*.xml)|*.xml" };

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                var xmlFileName = dlg.FileName;

                var xmlImporter = new XmlCostImporter();

                CostImportModel.ValidationIssueTracker issueTracker;
                // Costs are written straight into the data handle; HasChanges and a reload follow
                // only when the importer reports success.
                if (xmlImporter.ImportMaterialsCosts(this.Data, xmlFileName, out issueTracker))
                {
                    HasChanges = true;

                    _costViewModel.LoadMaterials();
                }

                // Warnings are shown after a failed import as well as a successful one.
                if (issueTracker.Warnings.Any())
                {
                    MessageBoxEx.ShowWarningMessages(string.Format(Resource.CommandLine_CostImportWarnings, xmlFileName), string.Empty, issueTracker.Warnings);
                }
            }

        }

        /// <summary>
        /// Called once the view exists: it stores the view, builds real consider groups in place of
        /// Initialize's placeholder, loads materials and sets up facilities. The facility helper
        /// must return at least one item, since the first one is marked selected straight away.
        /// </summary>
        internal void InitModel(CostingView view)
        {
            _view = view;

            BuildConsiderGroups();

            _costViewModel.LoadMaterials();
            
            // Also reports whether several facilities can be chosen, which DoSave uses to decide
            // whether to push cost category changes to them.
            this.Facilities = MaterialManagementUIHelpers.GetPushDownFacilities(MaterialPermission.MaterialCosting, Qualifiers, out var useMultipleFacilityMode);
            UseMultipleFacilityMode = useMultipleFacilityMode;

            // Starts with the first, business, facility checked; the extra notification covers the
            // IsSelected change made after the setter ran.
            SelectedFacility = this.Facilities.FirstOrDefault();
            SelectedFacility.IsSelected = true;
            this.OnPropertyChanged("SelectedFacility");
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Runs from the constructor and from RefreshView. The material category falls back from
        /// the collection's selection to the timber type and then to the first non-obsolete
        /// category, so at least one must exist. Children are resolved only the first time but
        /// re-initialized on every call.
        /// </summary>
        private void Initialize()
        {
            this._materialCategories = Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete).ToArray();

            _selectedMaterialCategory = Data.MaterialCategoryCollection.Selected;

            if (_selectedMaterialCategory == null)
            {
                _selectedMaterialCategory = Data.MaterialCategoryCollection.FirstOrDefault(mc => mc.Id == MaterialCategoryKey.TimberTypeId);

                if (_selectedMaterialCategory == null)
                {
                    // First throws if every category is obsolete.
                    _selectedMaterialCategory = _materialCategories.First();
                }
            }

            if (_singleCostViewModel == null)
            {
                _singleCostViewModel = _container.Resolve<SingleCostViewModel>();
            }
            _singleCostViewModel.Initialize(this);

            if (_lengthCostViewModel == null)
            {
                _lengthCostViewModel = _container.Resolve<LengthCostViewModel>();
            }
            _lengthCostViewModel.Initialize(this);

            // Set on the backing field, since no binding exists yet during construction;
            // RefreshView notifies afterwards.
            _costViewModel = _selectedMaterialCategory.IsStockLength ? _lengthCostViewModel : (ICostViewModel)_singleCostViewModel;

            _selectedCostAssignedFilter = CostAssignedFilter.Both;
            this.OnPropertyChanged("SelectedCostAssignedFilter");

            // A single "All" item keeps the list usable until BuildConsiderGroups runs from
            // InitModel or RefreshView.
            _considerGroups = new List<ConsiderGroupItem>() { new ConsiderGroupItem(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.All)) };


            // select default cost category if needed

            if (this.SelectedCostCategoryHandle == null)
            {
                var costCategoryCollection = Block.CostCategoryCollection;
                // Prefers the category flagged as default and falls back to the first; an empty
                // collection leaves the selection null.
                this.SelectedCostCategoryHandle = costCategoryCollection.FirstOrDefault(h => h.IsDefault) ?? costCategoryCollection.FirstOrDefault();
            }
        }

        /// <summary>
        /// Rebuilds the consider group list for the selected block and material category. With
        /// keepSelected set, the old selection is looked up by its Text in the new list (exact,
        /// culture-invariant comparison); when nothing matches, the first item is taken, so the
        /// helper's list must not be empty.
        /// </summary>
        private void BuildConsiderGroups(bool keepSelected = false)
        {
            var considerGroupName = keepSelected && _selectedConsiderGroup != null ? _selectedConsiderGroup.Text : string.Empty;

            _considerGroups = MaterialManagementUIHelpers.GetConsiderListFilterItemValues(this.Block.ConsiderGroupCollection, this.Data.ApplicationCategoryCollection, _selectedMaterialCategory);
            this.OnPropertyChanged("ConsiderGroups");

            _selectedConsiderGroup = _considerGroups.FirstOrDefault(cg => cg.Text.Equals(considerGroupName, StringComparison.InvariantCulture)) ?? _considerGroups.First();
            this.OnPropertyChanged("SelectedConsiderGroup");
        }

        /// <summary>
        /// Refused while time-entry errors are shown, as the cost category selection is. After OK
        /// the new category and its date are selected, both list boxes scroll to them and the name
        /// box gets focus.
        /// </summary>
        private void OnAddCostCategory()
        {
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
            {
                return;
            }

            var newCostCatWindow = new NewCostCategoryWindow(this);

            MaterialManagementUIHelpers.SetParentWinHnd(newCostCatWindow, IntPtr.Zero);

            if (newCostCatWindow.ShowDialog() == true)
            {
                this.HasChanges = true;
                NewCostCategory(newCostCatWindow.CategoryName, newCostCatWindow.CategoryDescription);
                _view._effectiveDatesListBox.ScrollIntoView(SelectedEffectiveDateHandle);
                _view._costCategoryListBox.ScrollIntoView(this.SelectedCostCategoryHandle);
                _view._costCategoryNameTextBox.Focus();
            }
        }

        /// <summary>
        /// With no category selected this falls back to adding an empty one. The dialog starts with
        /// an empty name and the source's description, and the copy takes all of the source's
        /// effective dates.
        /// </summary>
        private void OnCopyCostCategory()
        {
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
            {
                return;
            }

            if (this.SelectedCostCategoryHandle == null)
            {
                this.OnAddCostCategory();
                return;
            }

            var newCostCatWindow = new NewCostCategoryWindow(this, string.Empty, this.SelectedCostCategoryHandle.Description);

            MaterialManagementUIHelpers.SetParentWinHnd(newCostCatWindow, IntPtr.Zero);

            if (newCostCatWindow.ShowDialog() == true)
            {
                this.HasChanges = true;
                CopyCostCategory(this.SelectedCostCategoryHandle, newCostCatWindow.CategoryName, newCostCatWindow.CategoryDescription);
                _view._effectiveDatesListBox.ScrollIntoView(SelectedEffectiveDateHandle);
                _view._costCategoryListBox.ScrollIntoView(this.SelectedCostCategoryHandle);
                _view._costCategoryNameTextBox.Focus();
            }
        }

        /// <summary>
        /// The block must keep at least one cost category, so the last one is never deleted here.
        /// </summary>
        private void OnDeleteCostCategory()
        {
            if (this.SelectedCostCategoryHandle == null)
            {
                return;
            }

            if (this.Block.CostCategoryCollection.Count == 1)
            {
                MessageBoxEx.ShowInformationMessage(Resource.MMS_MaterialCostCategory_Delete_LastOne, MessageBoxExButton.OK);
                return;
            }

            this.DeleteSelectedCostCategory();
        }

        /// <summary>
        /// Deletes only when the data layer allows it. After the removal the selection moves to the
        /// item now at the same index, or to the new last one if the removed item was last. The
        /// default flag moves to that neighbour, and facility costings that point at the deleted id
        /// are removed.
        /// </summary>
        private void DeleteSelectedCostCategory()
        {
            // Check if we can delete
            if (!this.CanDeleteSelectedCostCategory())
            {
                return;
            }

            // Captured before removal, because the handle can no longer be found by index
            // afterwards.
            var selectedWasDefault = this.SelectedCostCategoryHandle.IsDefault;
            var selectedId = this.SelectedCostCategoryHandle.Id;
            var index = this.Block.CostCategoryCollection.IndexOf(this.SelectedCostCategoryHandle);
            this.Block.CostCategoryCollection.RemoveAt(index);

            this.OnPropertyChanged("MaterialCostCategories");

            // With three categories, removing index 2 leaves Count 2, so index equals Count and
            // Last (index 1) is chosen; removing index 0 selects the item that was at index 1.
            this.OnSelectedCostCategoryChanged(index == this.Block.CostCategoryCollection.Count ? this.Block.CostCategoryCollection.Last() : this.Block.CostCategoryCollection[index]);

            // Keeps one default category after the default itself is deleted.
            if (selectedWasDefault)
            {
                this.SelectedCostCategoryHandle.IsDefault = true;
                this.OnPropertyChanged("IsDefaultCostCategory");
            }

            // Update the Facility Costings
            this.RemoveFacilityCostingsForCostCategory(selectedId);

            this.HasChanges = true;
        }

        /// <summary>
        /// Needs both a cost category and an effective date, because the new date is built by
        /// copying the selected date's costs. The dialog is given the category's existing dates.
        /// </summary>
        private void OnAddEffectiveDate()
        {
            if ((this.SelectedCostCategoryHandle == null) || (this.SelectedEffectiveDateHandle == null))
            {
                return;
            }

            var newEffDateWindow = new EffectiveDateWindow(this.CostEffectiveDates.Select(e => e.DateTime));

            MaterialManagementUIHelpers.SetParentWinHnd(newEffDateWindow, IntPtr.Zero);

            if (newEffDateWindow.ShowDialog() == true)
            {
                // Just doing this will make sure only validated information is in the costing base when used for future calcualtions
                this.SelectedEffectiveDate = this.SelectedCostCategoryHandle.CopyEffectiveDate(this.SelectedEffectiveDateHandle, this.Block, newEffDateWindow.DateTime, _materialCategories);

                this.OnPropertyChanged("CostEffectiveDates");

                this.HasChanges = true;
            }
        }

        /// <summary>
        /// Changes only the DateTime of the selected handle; with no date selected it hands off to
        /// OnAddEffectiveDate.
        /// </summary>
        private void OnEditEffectiveDate()
        {
            if (this.SelectedCostCategoryHandle == null)
            {
                return;
            }

            if (this.SelectedEffectiveDateHandle == null)
            {
                this.OnAddEffectiveDate();
                return;
            }

            var dateWindow = new EffectiveDateWindow(this.SelectedEffectiveDateHandle.DateTime, this.CostEffectiveDates.Select(e => e.DateTime));

            MaterialManagementUIHelpers.SetParentWinHnd(dateWindow, IntPtr.Zero);

            if (dateWindow.ShowDialog() == true)
            {
                // The handle is edited in place, so only the date list needs a notification; the
                // material costs stay the same.
                this.SelectedEffectiveDateHandle.DateTime = dateWindow.DateTime;
                this.OnPropertyChanged("CostEffectiveDates");

                this.HasChanges = true;
            }
        }

        /// <summary>
        /// Deleting a category's only effective date means deleting the whole category after
        /// confirmation, unless it is the block's last category. Otherwise the confirmation text
        /// depends on whether the date is the current one, a future one or a historic one, and
        /// after removal the neighbouring date is selected as category deletion does.
        /// </summary>
        private void OnDeleteEffectiveDate()
        {
            if ((this.SelectedCostCategoryHandle == null) || (this.SelectedEffectiveDateHandle == null))
            {
                return;
            }

            if (this.SelectedCostCategoryHandle.EffectiveDateCollection.Count == 1)
            {
                if (this.Block.CostCategoryCollection.Count == 1)
                {
                    MessageBoxEx.ShowInformationMessage(Resource.MMS_MaterialCostCategory_Delete_LastOne, MessageBoxExButton.OK);
                    return;
                }

                if (MessageBoxEx.ShowInformationMessage(Resource.MMS_CostEffectiveDate_Delete_LastOne, MessageBoxExButton.YesNo) == ResultValue.Yes)
                {
                    this.DeleteSelectedCostCategory();
                }

                return;
            }

            // The category's current date is the reference point for classing the selected date.
            var currentCostEffectiveDate = this.SelectedCostCategoryHandle.GetCurrentCostEffectiveDate();

            string message;
            // Any date after the current date, or after today, counts as future; anything else
            // that is not current counts as historic.
            if (this.SelectedEffectiveDateHandle.DateTime == currentCostEffectiveDate.DateTime)
            {
                message = Resource.MMS_CostEffectiveDate_Delete_IsCurrent;
            }
            else if ((this.SelectedEffectiveDateHandle.DateTime > currentCostEffectiveDate.DateTime) || (this.SelectedEffectiveDateHandle.DateTime > DateTime.Today))
            {
                message = Resource.MMS_CostEffectiveDate_Delete_InFuture;
            }
            else
            {
                message = Resource.MMS_CostEffectiveDate_Delete_IsHistoric;
            }

            if (MessageBoxEx.ShowInformationMessage(message, MessageBoxExButton.YesNo) == ResultValue.Yes)
            {
                var index = this.SelectedCostCategoryHandle.EffectiveDateCollection.IndexOf(this.SelectedEffectiveDateHandle);
                this.SelectedCostCategoryHandle.EffectiveDateCollection.RemoveAt(index);

                this.OnPropertyChanged("CostEffectiveDates");

                // With dates at indexes 0 to 2, removing index 2 leaves Count 2 and selects Last;
                // removing index 1 selects the date that moved into index 1.
                if (index == this.SelectedCostCategoryHandle.EffectiveDateCollection.Count)
                {
                    this.SelectedEffectiveDate = this.SelectedCostCategoryHandle.EffectiveDateCollection.Last();
                }
                else
                {
                    this.SelectedEffectiveDate = this.SelectedCostCategoryHandle.EffectiveDateCollection[index];
                }

                this.HasChanges = true;
            }
        }

        /// <summary>
        /// Collects the selected effective date's costs for every non-obsolete material category
        /// into a dictionary keyed by category id and then by material or aggregate product id. It
        /// stores that dictionary on the clipboard under the per-process format, with the wait
        /// cursor shown meanwhile.
        /// </summary>
        private void OnCopyMaterialCosts()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            var clip = new Dictionary<Guid, Dictionary<Guid, ClipboardProductCostItem>>();

            foreach (var matCat in this._materialCategories)
            {
                clip.Add(matCat.Id, this.GetClipboardProductCostItems(matCat));
            }

            Clipboard.SetData(this.GetClipboardFormatString(), clip);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Pastes into the selected effective date after confirmation. Every aggregate cost and
        /// every category's costs are reset first, so costs missing from the clipboard end up
        /// zeroed. Then, per category, existing material costs, then matching aggregate costs, are
        /// overwritten, and the pasted entries left over are added as new costs. Each key is
        /// removed once it is applied, so only new entries remain for the last pass.
        /// </summary>
        private void OnPasteMaterialCosts()
        {
            // Anything stored under the format that is not the expected dictionary type is treated
            // as nothing to paste.
            var paste = Clipboard.GetData(this.GetClipboardFormatString()) as Dictionary<Guid, Dictionary<Guid, ClipboardProductCostItem>>;

            if (paste == null)
            {
                return;
            }

            var response = MessageBoxEx.ShowQuestionMessage(string.Format(Resource.MaterialCost_PasteConfirmationQuestion, SelectedCostCategory.Name, SelectedEffectiveDate.DateTime), MessageBoxExButton.YesNo);
            if (response == ResultValue.No)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            // Inventory of aggregate products, indexed by product id; used to admit aggregate
            // costs.
            var aggregateInventory = Block.InventoryCollection[AggregateProduct.TypeId];

            // First reset the current costs
            var aggregateCosts = this.SelectedEffectiveDateHandle.ProductCostCollection[AggregateProduct.TypeId];
            // Aggregate costs are reset once, before any category, because each category's pass
            // may update some of them.
            foreach (var cost in aggregateCosts)
            {
                this.ResetProductCost(cost);
            }

            foreach (var matCat in this._materialCategories)
            {
                var materialInventory = Block.InventoryCollection[matCat.Id];

                // First reset the current costs
                var productCosts = this.SelectedEffectiveDateHandle.ProductCostCollection[matCat.Id];
                foreach (var cost in productCosts)
                {
                    this.ResetProductCost(cost);
                }

                // Categories with no clipboard entry keep their reset, zeroed costs.
                if (paste.TryGetValue(matCat.Id, out var pasteProductCosts))
                {
                    // Do the material costs first because the aggregates will probably need the material costs

                    foreach (var currentCost in productCosts)
                    {
                        // The key is removed whether or not the cost is written: a material out of
                        // inventory or unlicensed keeps its zeroed cost, and its pasted value is
                        // not added again as new.
                        if (pasteProductCosts.TryGetValue(currentCost.MaterialID, out var pasteProductCost))
                        {
                            if (materialInventory[currentCost.MaterialID] && matCat.LicensedMaterials.Any(mat => mat.Id == currentCost.MaterialID))
                            {

                                this.UpdateProductCost(currentCost, pasteProductCost);
                            }

                            pasteProductCosts.Remove(currentCost.MaterialID);
                        }
                    }

                    // Update any aggregate costs we have
                    foreach (var aggCost in aggregateCosts.Where(pc => matCat.AggregateProductCollection.Any(am => am.Id == pc.MaterialID && materialInventory[am.MaterialId] && matCat.LicensedMaterials.Any(mat => mat.Id == am.MaterialId) && aggregateInventory[am.Id])))
                    {
                        // Only aggregates whose product belongs to this category and whose parent
                        // material and aggregate product are both in inventory and licensed reach
                        // this point.
                        if (pasteProductCosts.TryGetValue(aggCost.MaterialID, out var pasteProductCost))
                        {
                            this.UpdateProductCost(aggCost, pasteProductCost);

                            pasteProductCosts.Remove(aggCost.MaterialID);
                        }
                    }

                    // Put in, or overwrite with the pasted costs
                    foreach (var keyValue in pasteProductCosts)
                    {
                        // For example, if the clipboard holds materials A and B and the date
                        // already has a cost for A, A was updated above and only B arrives here,
                        // where a cost is created for it if it is in inventory.
                        if (keyValue.Value.CostingMethod != CostingMethod.Aggregate)
                        {
                            if (materialInventory[keyValue.Key])
                            {
                                // New costs take the pasted costing method and unit base type from
                                // the constructor; UpdateProductCost then copies the values and
                                // length costs.
                                var newProdCost = new ProductCostHandle(matCat.Id, keyValue.Key, keyValue.Value.CostingMethod, keyValue.Value.UnitBaseType);
                                this.UpdateProductCost(newProdCost, keyValue.Value);
                                productCosts.Add(newProdCost);
                            }
                        }
                        else
                        {
                            var keyValueCostValue = keyValue.Value;
                            // Only items copied as aggregates carry a parent material id, which
                            // the checks below need.
                            var aggregateCostItem = keyValueCostValue as ClipboardAggregateProductCostItem;

                            // The inventory check for this material cat and the aggregate
                            // Check for the cost category licensing and the aggregate is already checked
                            // Also check that we have not already updated the cost with the dictionary of cost items
                            if ((aggregateCostItem != null) && materialInventory[aggregateCostItem.ParentMaterialId] &&
                                matCat.LicensedMaterials.Any(mat => mat.Id == aggregateCostItem.ParentMaterialId) &&
                                aggregateInventory[keyValue.Key])
                            {
                                // Aggregate costs are filed under the aggregate product type id
                                // rather than under the material category.
                                var newProdCost = new ProductCostHandle(AggregateProduct.TypeId, keyValue.Key, keyValue.Value.CostingMethod, keyValue.Value.UnitBaseType);
                                this.UpdateProductCost(newProdCost, keyValue.Value);
                                aggregateCosts.Add(newProdCost);
                            }
                        }
                    }
                }
            }

            // Set even when nothing matched, because the reset alone changed the costs.
            this.HasChanges = true;

            Mouse.OverrideCursor = null;

            // Reloads after all categories are done, so the grid shows the pasted values.
            this._costViewModel.LoadMaterials();
        }

        #endregion Private Methods

        #region Internal Methods

        /// <summary>
        /// Trims the name before asking the collection.
        /// </summary>
        public bool IsNameInUse(string name)
        {
            return this.Block.CostCategoryCollection.IsNameInUse(name.Trim());
        }

        #endregion Internal Methods

        #region Helper Methods

        /// <summary>
        /// A new category starts with one effective date set to today's date, which is selected,
        /// and in single-facility mode it gets a home facility costing. It then becomes the
        /// selected category and every bound property is notified.
        /// </summary>
        private void NewCostCategory(string name, string description)
        {
            // Create the new cost category
            var newCostCategory = new CostCategoryHandle(Block.Id) { Name = name,Description = description };
            Block.CostCategoryCollection.Add(newCostCategory);

            // Create a new effective date
            var newEffecitveDate = new EffectiveDateHandle(newCostCategory.Key) { DateTime = DateTime.Now.Date };
            newCostCategory.EffectiveDateCollection.Add(newEffecitveDate);
            // Selected on the new category before OnSelectedCostCategoryChanged, so the selected
            // date is valid when the reload runs.
            newCostCategory.EffectiveDateCollection.Selected = newEffecitveDate;

            this.AddFacilityCostingForCostCategory(newCostCategory.Key);

            this.OnSelectedCostCategoryChanged(newCostCategory);

            this.OnPropertyChanged("MaterialCostCategories");
            this.OnPropertyChanged("SelectedCostCategory");
            this.OnPropertyChanged("IsCostCategoryPresent");
            this.OnPropertyChanged("IsDefaultCostCategory");
            this.OnPropertyChanged("CostEffectiveDates");
            this.OnPropertyChanged("SelectedEffectiveDate");
        }

        /// <summary>
        /// Copies every effective date of the source into a new category and selects the copied
        /// date closest to today without being in the future. If every date is in the future, none
        /// is selected.
        /// </summary>
        private void CopyCostCategory(CostCategoryHandle sourceCostCategory, string name, string description)
        {
            // Create the new cost category
            var newCostCategory = new CostCategoryHandle(Block.Id) { Name = name, Description = description };
            Block.CostCategoryCollection.Add(newCostCategory);

            EffectiveDateHandle newEffectiveDate = null;
            var leastTimeSpan = TimeSpan.MaxValue;
            var now = DateTime.Now.Date;
            foreach (var effDate in sourceCostCategory.EffectiveDateCollection)
            {
                // Create a new effective date
                var newEff = newCostCategory.CopyEffectiveDate(effDate, this.Block, _materialCategories);

                var ts = now - newEff.DateTime;
                // With dates 40 days ago, 10 days ago and 5 days ahead, the spans are 40, 10 and
                // -5 days; the negative one is skipped and 10 days ago wins as the smallest.
                if ((ts.Days >= 0) && (ts < leastTimeSpan))
                {
                    leastTimeSpan = ts;
                    newEffectiveDate = newEff;
                }
            }

            newCostCategory.EffectiveDateCollection.Selected = newEffectiveDate;

            this.AddFacilityCostingForCostCategory(newCostCategory.Key);

            this.OnSelectedCostCategoryChanged(newCostCategory);

            this.OnPropertyChanged("MaterialCostCategories");
            this.OnPropertyChanged("SelectedCostCategory");
            this.OnPropertyChanged("IsCostCategoryPresent");
            this.OnPropertyChanged("IsDefaultCostCategory");
            this.OnPropertyChanged("CostEffectiveDates");
            this.OnPropertyChanged("SelectedEffectiveDate");
        }

        /// <summary>
        /// Adds a facility costing for the new category only in single-facility mode, and only when
        /// the home facility id differs from Guid.Empty.
        /// </summary>
        private void AddFacilityCostingForCostCategory(CostCategoryKey costCategoryKey)
        {
            if(DataModel.Instance.IsSingleFacility && CommonApplicationModel.HomeFacilityId != Guid.Empty)
            {
                Data.FacilityCostingCollection.Add(new FacilityCostingHandle(Guid.NewGuid(), CommonApplicationModel.HomeFacilityId, costCategoryKey, false, null));
            }
        }

        /// <summary>
        /// The matches are copied to a list first, so the collection is not changed while the query
        /// over it is still being enumerated.
        /// </summary>
        private void RemoveFacilityCostingsForCostCategory(Guid deletedCostCategoryId)
        {
            foreach (var existingFacilityCosting in Data.FacilityCostingCollection.Where(fc => fc.CostCategoryKey.EntityID == deletedCostCategoryId).ToList())
            {
                Data.FacilityCostingCollection.Remove(existingFacilityCosting);
            }
        }

        /// <summary>
        /// The process id in the name keeps copied costs visible only to this process;
        /// CanPasteMaterialCosts and paste use the same name.
        /// </summary>
        private string GetClipboardFormatString()
        {
            return string.Format(Resource.ClipboardFormatName_EffectiveDateMaterialCosts, Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// Returns an empty dictionary when there is no category, cost category or effective date.
        /// Otherwise, for each licensed material in inventory, it adds the material's cost if that
        /// cost is valid, and for non-stock-length categories also the valid costs of its aggregate
        /// products that are in aggregate inventory, recording the material as their parent.
        /// </summary>
        private Dictionary<Guid, ClipboardProductCostItem> GetClipboardProductCostItems(MaterialCategoryHandle matCat)
        {
            var productCosts = new Dictionary<Guid, ClipboardProductCostItem>();

            if ((matCat == null) || (SelectedCostCategoryHandle == null) || (SelectedEffectiveDateHandle == null))
            {
                return productCosts;
            }

            var materialInventory = this.Block.InventoryCollection[matCat.Id];
            // Keyed by material id; ToDictionary throws if the date holds two costs for one
            // material.
            var matInvProductCosts = this.SelectedEffectiveDateHandle.ProductCostCollection[matCat.Id].Where(pc => materialInventory[pc.MaterialID] && this.IsValidProductCost(pc)).ToDictionary(pc => pc.MaterialID);

            Dictionary<Guid, ProductCostHandle> aggregateProductCosts = null;
            // Stock-length categories have no aggregate costs; the dictionary stays null and is
            // read only under the same condition below.
            if (!matCat.IsStockLength)
            {
                var aggregateInventory = this.Block.InventoryCollection[AggregateProduct.TypeId];
                aggregateProductCosts = this.SelectedEffectiveDateHandle.ProductCostCollection[AggregateProduct.TypeId].Where(pc => aggregateInventory[pc.MaterialID] && this.IsValidProductCost(pc)).ToDictionary(pc => pc.MaterialID);
            }

            foreach (var material in matCat.LicensedMaterials.Where(m => materialInventory[m.Id]))
            {
                if (matInvProductCosts.TryGetValue(material.Id, out var matProdCost))
                {
                    productCosts.Add(material.Id, new ClipboardProductCostItem(matProdCost));
                    // The material's cost can still be added if there are any aggregates connected
                }

                if (!matCat.IsStockLength)
                {
                    // An aggregate's cost is copied even if its parent material has no valid cost
                    // of its own.
                    foreach (var aggProd in matCat.AggregateProductCollection.Where(a => a.MaterialId == material.Id && this.Block.InventoryCollection[AggregateProduct.TypeId][a.Id]))
                    {
                        if (aggregateProductCosts.TryGetValue(aggProd.Id, out var aggProdCost))
                        {
                            productCosts.Add(aggProd.Id, new ClipboardAggregateProductCostItem(aggProdCost, material.Id));
                        }
                    }
                }
            }

            return productCosts;
        }

        /// <summary>
        /// A cost counts as worth copying when any cost or price is nonzero or either flag is set;
        /// for stock-length costs any length entry meeting that test also qualifies. This keeps
        /// all-zero rows off the clipboard.
        /// </summary>
        private bool IsValidProductCost(ProductCostHandle cost)
        {
            bool result = cost.Cost != 0 || cost.Price != 0 || cost.IsUsedForCosting || cost.IsStocked;
            if (cost.CostingMethod == CostingMethod.StockLength)
            {
                result = result || cost.LengthCostCollection.Any(lc => lc.Cost != 0 || lc.Price != 0 || lc.IsStocked || lc.IsUsedForCosting);
            }

            return result;
        }

        /// <summary>
        /// Copies the scalar values from the clipboard item. For stock-length costs it merges
        /// length costs keyed by stock length and usage, updating matching rows and adding missing
        /// ones; rows absent from the clipboard are left as they are. The costing method itself is
        /// not changed.
        /// </summary>
        private void UpdateProductCost(ProductCostHandle productCost, ClipboardProductCostItem clipboardCostItem)
        {
            productCost.UnitBaseType = clipboardCostItem.UnitBaseType;
            productCost.Cost = clipboardCostItem.Cost;
            productCost.Price = clipboardCostItem.Price;
            productCost.IsStocked = clipboardCostItem.IsStocked;
            productCost.IsUsedForCosting = clipboardCostItem.IsUsedForCosting;

            if (productCost.CostingMethod == CostingMethod.StockLength)
            {
                foreach (var newLengthItem in clipboardCostItem.LengthCosts)
                {
                    var existingLengthCost = productCost.LengthCostCollection.FirstOrDefault(lenCost => lenCost.StockLength == newLengthItem.StockLength && lenCost.Usage == newLengthItem.Usage);

                    if (existingLengthCost == null)
                    {
                        existingLengthCost = new LengthCostHandle(newLengthItem.StockLength, newLengthItem.Usage, newLengthItem.UnitBaseType, newLengthItem.Cost, newLengthItem.Price, newLengthItem.IsUsedForCosting, newLengthItem.IsStocked, true);
                        productCost.LengthCostCollection.Add(existingLengthCost);

                    }
                    else
                    {
                        existingLengthCost.UnitBaseType = newLengthItem.UnitBaseType;
                        existingLengthCost.Cost = newLengthItem.Cost;
                        existingLengthCost.Price = newLengthItem.Price;
                        existingLengthCost.IsStocked = newLengthItem.IsStocked;
                        existingLengthCost.IsUsedForCosting = newLengthItem.IsUsedForCosting;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes the values and clears both flags without removing rows; length rows also take the
        /// parent's unit base type, so later merges match on stock length and usage against
        /// consistent rows.
        /// </summary>
        private void ResetProductCost(ProductCostHandle productCost)
        {
            productCost.Cost = 0;
            productCost.Price = 0;
            productCost.IsStocked = false;
            productCost.IsUsedForCosting = false;

            if (productCost.CostingMethod == CostingMethod.StockLength)
            {
                foreach (var currentLengthCost in productCost.LengthCostCollection)
                {
                    currentLengthCost.UnitBaseType = productCost.UnitBaseType;
                    currentLengthCost.Cost = 0;
                    currentLengthCost.Price = 0;
                    currentLengthCost.IsStocked = false;
                    currentLengthCost.IsUsedForCosting = false;
                }
            }
        }

        /// <summary>
        /// The data layer decides and returns a resource key; when one is given it is resolved to
        /// text and shown in the error, otherwise the error appears with an empty detail list.
        /// </summary>
        private bool CanDeleteSelectedCostCategory()
        {
            var result = this.Data.CanMaterialCostCategoryBeDeleted(this.SelectedCostCategoryHandle.Id, out var message);

            if (!result)
            {
                var messages = new List<string>();
                if (!string.IsNullOrEmpty(message))
                {
                    messages.Add(MaterialApi.GetResourceString(message));
                }

                MessageBoxEx.ShowErrorMessages(Resource.MaterialCostCategory_CannotBeDeleted, messages, MessageBoxExButton.OK);
            }

            return result;
        }

        /// <summary>
        /// The first facility acts as the business facility. Checking it clears every other
        /// facility, and checking any other facility unchecks it; when no other facility is left
        /// checked it is checked again and selected, so one item is always checked. For example,
        /// checking F1 selects F1 and unchecks business; unchecking F1 again reselects business.
        /// </summary>
        private void OnFacilitySelectionChanged(FacilityItem item)
        {
            var businessFacility = Facilities.First();
            if (item.IsSelected)
            {
                _selectedFacility = item;
                if (item.Id == businessFacility.Id)
                {
                    foreach (var facility in Facilities.Skip(1))
                        facility.IsSelected = false;
                }
            }
            else
            {
                // After an uncheck, the selection moves to the first item still checked, which may
                // be null until the fallback below.
                _selectedFacility =  Facilities.FirstOrDefault(fac => fac.IsSelected);
            }

            if (Facilities.Any(f => f.Id != businessFacility.Id && f.IsSelected))
                businessFacility.IsSelected = false;
            else
            {
                businessFacility.IsSelected = true;
                _selectedFacility = businessFacility;
            }

            // The backing field was written directly, so one notification covers every path.
            this.OnPropertyChanged("SelectedFacility");
        }

        /// <summary>
        /// Only NameUniqueValidationRule is handled here; every other rule passes. Blank names pass
        /// too. The name is trimmed and compared in lower case against every other category's
        /// lower-cased name; the selected category is skipped, so a non-blank name requires a
        /// selected category.
        /// </summary>
        public bool DoLocalValidate(object value, RuleBase rule)
        {
            if (rule is NameUniqueValidationRule)
            {
                var name = (string)value;
                if (string.IsNullOrWhiteSpace(name))
                {
                    return true;
                }

                name = name.Trim().ToLower();

                foreach (var costCategory in this.Block.CostCategoryCollection)
                {
                    if ((costCategory.Id != this.SelectedCostCategoryHandle.Id) && name.Equals(costCategory.Name.ToLower()))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion Helper Methods

        #region CommandPatternMethods and Helpers

        /// <summary>
        /// In multi-facility mode with at least one non-business facility checked, the block's
        /// added, removed and changed cost categories are first applied to those facilities. The
        /// material category selection is then synced and everything committed. Errors thrown
        /// inside the try are returned as broken rules with message and stack trace rather than
        /// rethrown, and the cursor is restored either way.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            if (UseMultipleFacilityMode)
            {
                // Skips the business facility and pairs each checked facility's id with its
                // IsBusiness flag.
                var enabledFacilities = Facilities.Skip(1).Where(f => f.IsSelected).Select(f => (f.Id, f.IsBusiness));
                if (enabledFacilities.Any())
                {
                    this.Block.CostCategoryCollection.GetChanges(out var addedCostCategories, out var removedCostCategories,
                                                                                   out var costCategoryChanges);
                    Data.ApplyCostCategoryChanges(enabledFacilities, addedCostCategories, removedCostCategories,
                                                  costCategoryChanges);
                }
            }

            var validationErrors = new List<BrokenRule>();

            try
            {
                // Keeps the shared collection's selection in step with this screen before
                // committing.
                if (_selectedMaterialCategory != Data.MaterialCategoryCollection.Selected)
                {
                    Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
                }

                MMSController.CommitChanges();

                var materialChangeType = UpdatedMaterialsSectionFlags.Materials;

                if (_hasAddMaterialFromCostingChanges)
                {
                    materialChangeType |= UpdatedMaterialsSectionFlags.FacilityCosting | UpdatedMaterialsSectionFlags.Material;
                    _hasAddMaterialFromCostingChanges = false;
                }

                // Reports which sections changed for this organization; the add-material flag is
                // cleared so the extra flags are sent once.
                MaterialsExporterCache.AddChangesToCache(_modifier.OrganizationId, materialChangeType);

                // Releases the zone taken by the add-material command along with any other
                // additional zones.
                MaterialSoftLock.Instance.UnlockAllAdditionalZones();
            }
            catch (Exception e)
            {
                validationErrors.Add(new BrokenRule(string.Format("{0} \n {1}", e.Message, e.StackTrace)));
            }

            Mouse.OverrideCursor = null;
            return new ResultInfo(validationErrors);
        }

        #endregion CommandPatternMethods

        /// <summary>
        /// Does nothing before InitModel. It drops extra locks and the add-material flag, then
        /// remembers the current cost category (or the default, or the first) and its selected date
        /// before Initialize. After setup it reselects that category with a cache rebuild and
        /// restores the date, which reloads again only if it differs.
        /// </summary>
        public override void RefreshView()
        {
            if (_view == null) return;

            MaterialSoftLock.Instance.UnlockAllAdditionalZones();

            _hasAddMaterialFromCostingChanges = false;

            var currentCostCategory = this.SelectedCostCategory ?? this.MaterialCostCategories.FirstOrDefault(mcc => mcc.IsDefault) ?? this.MaterialCostCategories.FirstOrDefault();
            // Captured before Initialize, which may pick a default cost category.
            var currItem = currentCostCategory?.EffectiveDateCollection.Selected;

            Initialize();

            BuildConsiderGroups();

            this.OnPropertyChanged("MaterialCostCategories");

            // Passing true rebuilds the material category's property type cache before the reload.
            this.OnSelectedCostCategoryChanged(currentCostCategory, true);
            this.SelectedEffectiveDate = currItem;
        }
    }
}
