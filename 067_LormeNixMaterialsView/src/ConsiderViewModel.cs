/*
 * Backs the material list setup screen. It builds a tree of consider group nodes for the selected
 * block, with one top-level node per root application category. Selecting a node fills the
 * material category choices, the active rows (materials already in the node's list) and the
 * available materials that are not yet listed and that pass the property filters. The add, remove,
 * move, sort and paste commands edit the node handle's MaterialList, copy those edits into the
 * parent or child lists, regenerate any auto-managed assembly sibling list, and then rebuild the
 * grids through UpdateMaterials. The constructor runs Initialize before a view exists, so
 * LoadMaterials does nothing until InitModel attaches the view. Sort criteria are cached per
 * application category and written to the organization's sort settings on save; in multi-facility
 * mode, consider group changes are also pushed to the selected facilities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Data.Extensions;
using Prism.Commands;
using Prism.Events;
using Unity;
using LormeNix.Foundation.Core.Collections;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Rules;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Security;
using LormeNix.Materials.Substitution;
using LormeNix.Materials.View.Rules;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.Properties;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.MaterialManagement.Plugins;

namespace LormeNix.Materials.View
{
  /// <summary>
  /// Implements local validation so that the name-uniqueness rule can check list names within the
  /// selected node's application category through DoLocalValidate.
  /// </summary>
  public class ConsiderViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
  {
    public override MaterialNavigationEnum MaterialNavigationId
    {
      get { return MaterialNavigationEnum.ConsiderList; }
    }

    /// <summary>
    /// Passed to the security privilege checks and to the facility lookup in InitModel.
    /// </summary>
    public IList<Guid> Qualifiers
    {
      get { return MMSController.DataHandle.Qualifiers; }
    }

    public string ModelDisplayName
    {
      get { return Resource.Navigation_MaterialList; }
    }

    public override string TelemetryScreenName
    {
      get { return "Material List"; }
    }

    #region fields

    private readonly IUnityContainer _container;
    private readonly MMSController _controller;
    private ConsiderView _view;

    /// <summary>
    /// Materials of the selected material category that are licensed, not obsolete, present in the
    /// block inventory and applicable to the node, sorted by the category's comparer; filtering by
    /// list membership and property filters happens later in FilterMaterials.
    /// </summary>
    private List<MaterialHandle> _availableMaterials;
    /// <summary>
    /// Sort criteria arrays keyed by the application category ID of the selected list's handle;
    /// filled by UpdateSortingConfiguration and the move commands, cleared by RefreshView and
    /// written to settings in DoSave.
    /// </summary>
    private readonly Dictionary<Guid, MaterialSortCriteria[]> _sortCriteriaByAppCat;

    /// <summary>
    /// Holds a node reference, not a snapshot, so a paste reads whatever the copied lists contain
    /// at the moment of pasting.
    /// </summary>
    private ConsiderGroupNode _copiedConsiderGroup;

    private ObservableCollection<MaterialCategoryHandle> _materialCategories;
    private MaterialCategoryHandle _selectedMaterialCategory;

    /// <summary>
    /// Rows shown in the available grid; the view's visible-row indices index directly into this
    /// collection.
    /// </summary>
    private readonly ObservableCollection<ConsiderMaterialItem> _filteredAvailableMaterials;
    /// <summary>
    /// Kept in step with the available grid's selection; its CollectionChanged handler refreshes
    /// CanAdd.
    /// </summary>
    private readonly ObservableCollection<ConsiderMaterialItem> _selectedAvailableMaterials;

    /// <summary>
    /// One item per resolved material in the selected node's list; rebuilt by UpdateActiveMaterials
    /// and reordered in place by OnSorting.
    /// </summary>
    private readonly ObservableCollection<ConsiderMaterialItem> _activeRows;
    private readonly ObservableCollection<ConsiderMaterialItem> _selectedActiveMaterials;

    private List<PropertyFilter> _propertyFilters;
    private CostCategoryHandle _selectedCostCategory;

    private ObservableCollection<ConsiderGroupNode> _considerGroupTree;
    private ConsiderGroupNode _selectedConsiderNode;

    private ObservableCollection<MaterialSortCriteria> _sortingCriteriaList;
    private MaterialSortCriteria _selectedSortingCriteria;

    private bool _canMoveUp;
    private bool _canMoveDown;

    private bool _isSortingEnabled;
    /// <summary>
    /// Material category remembered while an application node is selected, so that the next list
    /// node selected reuses it once; Guid.Empty means none is pending.
    /// </summary>
    private Guid _defaultMaterialCategoryId = Guid.Empty;

    private bool _useMultiFacilityMode;
    private FacilityItem _selectedFacility;
    private ObservableCollection<FacilityItem> _facilities;
    #endregion

    #region ctor

    public ConsiderViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, Guid shellId,
      SavableViewModelDependencies dependencies)
      : base(eventAggregator, dependencies, modifier, shellId)
    {
      // The precondition checks the static controller's DataHandle, which every Data and Block
      // access below reads, not the controller argument.
      LormeNixContract.Requires<ArgumentNullException>(MMSController.DataHandle != null, "controller.DataHandle");

      _container = container;
      _controller = controller;

      //Commands
      FacilitySelectionChangedCommand = new DelegateCommand<FacilityItem>(OnFacilitySelectionChanged);
      NewConsiderCommand = new DelegateCommand<object>(OnNewConsider);
      DeleteConsiderCommand = new DelegateCommand<object>(OnDeleteConsider);
      AddMaterialCommand = new DelegateCommand(OnAddMaterial);
      AddAllMaterialCommand = new DelegateCommand(OnAddAllMaterial);
      RemoveMaterialCommand = new DelegateCommand(OnRemoveMaterial);
      RemoveAllMaterialCommand = new DelegateCommand(OnRemoveAllMaterial);
      AddMaterialCommandDoubleClick = new DelegateCommand(OnAddMaterialDoubleClick);
      RemoveMaterialCommandDoubleClick = new DelegateCommand(OnRemoveMaterialDoubleClick);
      ActiveMaterialMoveUpCommand = new DelegateCommand(OnActiveMaterialMoveUp);
      ActiveMaterialMoveDownCommand = new DelegateCommand(OnActiveMaterialMoveDown);
      SortingCommand = new DelegateCommand(OnSorting);
      SortingPropertyMoveDownCommand = new DelegateCommand(OnSortingPropertyMoveDown);
      SortingPropertyMoveUpCommand = new DelegateCommand(OnSortingPropertyMoveUp);
      CopyCommand = new DelegateCommand(OnCopyConsiderGroup);
      PasteMergeCommand = new DelegateCommand(OnPasteMergeConsiderGroup);
      PasteReplaceCommand = new DelegateCommand(OnPasteReplaceConsiderGroup);
      ResetGridCommand = new DelegateCommand(OnResetGrid);

      _sortCriteriaByAppCat = new Dictionary<Guid, MaterialSortCriteria[]>();
      _availableMaterials = new List<MaterialHandle>();
      _filteredAvailableMaterials = new ObservableCollection<ConsiderMaterialItem>();
      _activeRows = new ObservableCollection<ConsiderMaterialItem>();
      _selectedAvailableMaterials = new ObservableCollection<ConsiderMaterialItem>();
      // Both selection collections raise command-state updates whenever the grids change their
      // selection, so the add, remove and move buttons follow the selection without polling.
      _selectedAvailableMaterials.CollectionChanged += OnSelectedAvailableMaterialsChanged;
      _selectedActiveMaterials = new ObservableCollection<ConsiderMaterialItem>();
      _selectedActiveMaterials.CollectionChanged += OnSelectedActiveMaterialsChanged;

      // Initialize picks the starting node before any view is attached; LoadMaterials returns
      // early at this point, and InitModel loads the grids later.
      Initialize();

      LockZone = MaterialSoftLock.LockingZone.ConsiderList;
    }
    #endregion

    #region properties

    internal DataHandle Data
    {
      get { return MMSController.DataHandle; }
    }
    internal BlockHandle Block
    {
      get { return MMSController.DataHandle.SelectedBlockHandle; }
    }
    public string MaterialCategoryLabel
    {
      get { return Resource.MaterialCategoryLabel; }
    }
    public ObservableCollection<MaterialCategoryHandle> MaterialCategories
    {
      get { return this._materialCategories; }
    }

    /// <summary>
    /// Pushing the choice into the shared MaterialCategoryCollection selection happens only for
    /// non-null values; every change reloads active rows, available materials and property filters.
    /// </summary>
    public MaterialCategoryHandle SelectedMaterialCategory
    {
      get { return this._selectedMaterialCategory; }
      set
      {
        if (value == this._selectedMaterialCategory)
          return;

        this._selectedMaterialCategory = value;
        if (this._selectedMaterialCategory != null)
          this.Data.MaterialCategoryCollection.Selected = this._selectedMaterialCategory;

        OnPropertyChanged("SelectedMaterialCategory");
        LoadMaterials();
      }
    }

    public ObservableCollection<CostCategoryHandle> CostCategoryCollection
    {
      // Returns a new collection on each get, copied from the block's cost categories.
      get { return new ObservableCollection<CostCategoryHandle>(Block.CostCategoryCollection); }
    }
    public ObservableCollection<ConsiderMaterialItem> FilteredAvailableMaterials
    {
      get { return this._filteredAvailableMaterials; }
    }
    public ObservableCollection<ConsiderMaterialItem> SelectedAvailableMaterials
    {
      get { return this._selectedAvailableMaterials; }
    }
    public ObservableCollection<ConsiderMaterialItem> ActiveRows
    {
      get { return this._activeRows; }
    }
    public ObservableCollection<ConsiderMaterialItem> SelectedActiveMaterials
    {
      get { return this._selectedActiveMaterials; }
    }
    public List<PropertyFilter> PropertyFilters
    {
      get { return this._propertyFilters; }
      private set
      {
        SetObject(ref this._propertyFilters, value, "PropertyFilters");
      }
    }
    /// <summary>
    /// The getter re-resolves the cached category whenever its ID differs from the selected
    /// handle's CostCategoryID, so it always reflects the handle; the setter ignores null and
    /// writes the new ID into the node through SetCostCategoryId.
    /// </summary>
    public CostCategoryHandle SelectedCostCategory
    {
      get
      {
        if (SelectedConsiderGroup == null || SelectedConsiderGroup.Handle == null)
          return null;

        if (this._selectedCostCategory == null || this._selectedCostCategory.Id != SelectedConsiderGroup.Handle.CostCategoryID)
          this._selectedCostCategory = this.Block.CostCategoryCollection.Find(SelectedConsiderGroup.Handle.CostCategoryID);

        return this._selectedCostCategory;
      }
      set
      {
        if (value == this._selectedCostCategory)
          return;

        if (value == null || SelectedConsiderGroup == null || SelectedConsiderGroup.Handle == null)
          return;

        this._selectedCostCategory = value;
        SelectedConsiderGroup.SetCostCategoryId(this._selectedCostCategory.Id);

        OnPropertyChanged("SelectedCostCategory");
      }
    }

    public ObservableCollection<ConsiderGroupNode> ConsiderGroupTree
    {
      get { return this._considerGroupTree; }
      private set { SetObject(ref this._considerGroupTree, value, "ConsiderGroupTree"); }
    }
    /// <summary>
    /// Null and re-selection of the current node are ignored; validation runs only when a node was
    /// already selected, so the first selection is never blocked.
    /// </summary>
    public ConsiderGroupNode SelectedConsiderGroup
    {
      get { return this._selectedConsiderNode; }
      set
      {
        if (value == null)
          return;
        if (value == this._selectedConsiderNode)
          return;

        if (this._selectedConsiderNode != null)
        {
          // Validation errors keep the user on the old node: the tree collection is replaced with
          // a copy so the tree view rebinds, the first node is briefly made current and
          // deselected, then the old node is reselected and its state reapplied.
          IList<BrokenRule> errors = base.Validate();
          if (errors != null && errors.Count > 0)
          {
            value.SetIsSelected(false);

            ConsiderGroupNode oldNode = this._selectedConsiderNode;

            this._considerGroupTree = new ObservableCollection<ConsiderGroupNode>(this._considerGroupTree);
            this._selectedConsiderNode = this._considerGroupTree.First();
            OnPropertyChanged("ConsiderGroupTree");
            this._selectedConsiderNode.SetIsSelected(false);

            this._selectedConsiderNode = oldNode;
            this._selectedConsiderNode.SetIsSelected(true);

            OnSelectedConsiderGroupChanged(this._selectedConsiderNode);

            // The error box is queued at ContextIdle, so it appears only after the dispatcher has
            // processed the tree rebinding and reselection above.
            this._view.Dispatcher.BeginInvoke(new Action(() => { MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_ValidatingData, errors); }), DispatcherPriority.ContextIdle);
            return;
          }
        }

        OnSelectedConsiderGroupChanged(value);
      }
    }
    /// <summary>
    /// True when nothing is selected, so controls bound to it start in their application-node
    /// state.
    /// </summary>
    public bool IsApplicationNode
    {
      get { return this._selectedConsiderNode == null || this._selectedConsiderNode.IsApplicationNode; }
    }

    public bool IsCopyEnabled
    {
      get { return this._activeRows.Any(); }
    }
    /// <summary>
    /// Paste is offered only when the copied node has a handle, the target is a different list, and
    /// both belong to the same application category, matching the guards in the paste handlers.
    /// </summary>
    public bool IsPasteEnabled
    {
      get { return this._copiedConsiderGroup != null && this._copiedConsiderGroup.Handle != null && this.SelectedConsiderGroup.Handle != null && this._copiedConsiderGroup.Handle.Id != this.SelectedConsiderGroup.Handle.Id && this._copiedConsiderGroup.Handle.ApplicationCategoryID == this.SelectedConsiderGroup.Handle.ApplicationCategoryID; }
    }
    public bool EnableNodeEdit
    {
      get { return this._selectedConsiderNode != null && this._selectedConsiderNode.IsParentConsiderNode; }
    }
    public bool IsNewCommandEnabled
    {
      get { return this._selectedConsiderNode != null; }
    }
    /// <summary>
    /// Mirrors the block-wide selected consider group, which is read when the view is rebuilt and
    /// by OnDeleteConsider.
    /// </summary>
    private ConsiderGroupHandle BlockSelectedConsiderGroup
    {
      get
      {
        return this.Block.ConsiderGroupCollection.Selected;
      }
      set
      {
        this.Block.ConsiderGroupCollection.Selected = value;
      }
    }
    private ApplicationCategoryHandle SelectedApplicationCategory
    {
      get
      {
        return this.Data.ApplicationCategoryCollection.Selected;
      }
      set
      {
        this.Data.ApplicationCategoryCollection.Selected = value;
      }
    }
    /// <summary>
    /// We don't want to expose this unless the user has the ability sync to file format should be applicaple.
    /// If the LormeNix.EngineeringSealsExporter.MaterialsMirror.dll is present, it could be used for more than syncing.
    /// </summary>
    public Boolean IsSealsVisible
    {
      get
      {
        if (this._selectedConsiderNode == null)
          return false;

        // The plugin folder is checked on every get of this property.
        Boolean isExpectedAssemblyPresent =
          File.Exists(Path.Combine(PluginsManager.PluginFolderPath, "LormeNix.EngineeringSealsExporter.MaterialsMirror.dll"));
        return isExpectedAssemblyPresent && !this._selectedConsiderNode.IsApplicationNode;
      }
    }
    /// <summary>
    /// This flag is to be used during syncing file formats.
    /// </summary>
    public Boolean? IsForSeals
    {
      get
      {
        if (this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null)
          return false;

        if (!_selectedConsiderNode.Children.Any())
          return this._selectedConsiderNode.Handle.IsSealIncluded;

        int considersChecked = this._selectedConsiderNode.Children.Where(node => node.Handle != null && node.Handle.IsSealIncluded).Count();

        if (considersChecked == 0)
          return false;

        if (considersChecked == this._selectedConsiderNode.Children.Count())
          return true;

        return null;
      }
      set
      {
        // A null value from the tri-state checkbox is ignored; for a parent, only the children's
        // flags are written, never the parent handle's own flag.
        if (this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null || !value.HasValue)
          return;

        if (this._selectedConsiderNode.Children.Any())
        {
          foreach (ConsiderGroupNode child in this._selectedConsiderNode.Children)
          {
            if (child.Handle != null)
              child.Handle.IsSealIncluded = value.Value;
          }
        }
        else
        {
          this._selectedConsiderNode.Handle.IsSealIncluded = value.Value;
        }
      }
    }
    /// <summary>
    /// Same tri-state rule as IsForSeals, applied to each child's IsDefault flag.
    /// </summary>
    public bool? IsDefaultConsider
    {
      get
      {
        if (this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null)
          return false;

        if (!this._selectedConsiderNode.Children.Any())
          return this._selectedConsiderNode.Handle.IsDefault;

        int defaultConsidersChecked = this._selectedConsiderNode.Children.Where(node => node != null && node.Handle.IsDefault).Count();

        if (defaultConsidersChecked == 0)
          return false;

        if (defaultConsidersChecked == this._selectedConsiderNode.Children.Count())
          return true;

        return null;
      }
      set
      {
        if (this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null || !value.HasValue)
          return;

        if (this._selectedConsiderNode.Children.Any())
        {
          foreach (ConsiderGroupNode child in this._selectedConsiderNode.Children)
          {
            if (child.Handle != null)
            {
              child.Handle.IsDefault = value.Value;
              // Setting a list as default clears IsDefault on every other list of the same
              // application category, so each category keeps at most the lists set here as
              // default.
              if (value == true)
                TurnOffDefaultConsidersOfSameType(child);
            }
          }
        }
        else
        {
          this._selectedConsiderNode.Handle.IsDefault = value.Value;
          if (value == true)
            TurnOffDefaultConsidersOfSameType(this._selectedConsiderNode);
        }

        OnPropertyChanged("IsDefaultConsider");
      }
    }

    /// <summary>
    /// Auto-management is offered only for a base node whose handle has a real application category
    /// that passes IsApplicationAutoManageable.
    /// </summary>
    public bool IsAutoManageable
    {
      get
      {
        if (this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null)
          return false;

        if (this._selectedConsiderNode.Handle.ApplicationCategoryID == Guid.Empty)
          return false;

        if (!IsBaseNode)
          return false;

        return IsApplicationAutoManageable(this._selectedConsiderNode.Handle.ApplicationCategoryID);
      }
    }

    public bool IsAutoManaged
    {
      get
      {
        if (this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null)
          return false;

        return this._selectedConsiderNode.Handle.IsAutoManaged;
      }
      set
      {
        if (this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null)
          return;

        if (value == this._selectedConsiderNode.Handle.IsAutoManaged)
          return;

        // When the user cancels, the property-changed event is raised without changing the value,
        // so the bound checkbox falls back to the stored false.
        if (value && MessageBoxEx.ShowConfirmationMessage(Resource.MMS_MaterialList_AutoManageConfirmation) != MessageBoxEx.ResultValue.OK)
        {
          OnPropertyChanged("IsAutoManaged");
          return;
        }

        this._selectedConsiderNode.Handle.IsAutoManaged = value;

        OnPropertyChanged("IsAutoManaged");
        OnPropertyChanged("IsDoubleClickMoveAllowed");

        // Turning auto-management on immediately regenerates the list from its connector sibling
        // and reloads the grids; turning it off leaves the current contents in place.
        if (this._selectedConsiderNode.Handle.IsAutoManaged)
        {
          UpdateAutoManagedAssemblyConsiderList();
          LoadMaterials();
        }
      }
    }

    /// <summary>
    /// A base node is a child list or a parent list with no children; the move commands and
    /// IsAutoManageable require one.
    /// </summary>
    private bool IsBaseNode
    {
      get
      {
        if (this._selectedConsiderNode == null)
          return false;

        return this._selectedConsiderNode.IsChildConsiderNode ||
          (this._selectedConsiderNode.IsParentConsiderNode && !this._selectedConsiderNode.Children.Any());
      }
    }

    /// <summary>
    /// Double-click moves are blocked on auto-managed lists; otherwise they need Update privilege,
    /// or only Read privilege while a new list is being added.
    /// </summary>
    public bool IsDoubleClickMoveAllowed
    {
      get { return !IsAutoManaged && (SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.MaterialListSetup, Qualifiers).HasFlag(Privilege.Update) ||
                                      (this.Mode == Mode.AddNew && SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.MaterialListSetup, Qualifiers).HasFlag(Privilege.Read))); }
    }

    public bool UseMultipleFacilityMode
    {
      get { return this._useMultiFacilityMode; }
      private set
      {
        Set(ref this._useMultiFacilityMode, value, "UseMultipleFacilityMode");
      }
    }
    public FacilityItem SelectedFacility
    {
      get { return this._selectedFacility; }
      set
      {
        SetObject(ref this._selectedFacility, value, "SelectedFacility");
      }
    }
    public ObservableCollection<FacilityItem> Facilities
    {
      get { return this._facilities; }
      private set { SetObject(ref this._facilities, value, "Facilities"); }
    }
    #endregion

    #region sorting properties

    public ObservableCollection<MaterialSortCriteria> SortingCriteriaList
    {
      get { return this._sortingCriteriaList; }
    }
    public MaterialSortCriteria SelectedSortingCriteria
    {
      get { return this._selectedSortingCriteria; }
      set { SetObject(ref this._selectedSortingCriteria, value, "SelectedSortingCriteria"); }
    }
    #endregion

    #region commands

    public DelegateCommand<FacilityItem> FacilitySelectionChangedCommand { get; private set; }
    public DelegateCommand<object> NewConsiderCommand { get; private set; }
    public DelegateCommand<object> DeleteConsiderCommand { get; private set; }
    public DelegateCommand AddMaterialCommand { get; private set; }
    public DelegateCommand AddAllMaterialCommand { get; private set; }
    public DelegateCommand RemoveMaterialCommand { get; private set; }
    public DelegateCommand RemoveAllMaterialCommand { get; private set; }
    public DelegateCommand AddMaterialCommandDoubleClick { get; private set; }
    public DelegateCommand RemoveMaterialCommandDoubleClick { get; private set; }
    public DelegateCommand ActiveMaterialMoveUpCommand { get; private set; }
    public DelegateCommand ActiveMaterialMoveDownCommand { get; private set; }
    public DelegateCommand SortingPropertyMoveUpCommand { get; private set; }
    public DelegateCommand SortingPropertyMoveDownCommand { get; private set; }
    public DelegateCommand SortingCommand { get; private set; }
    public DelegateCommand CopyCommand { get; private set; }
    public DelegateCommand PasteMergeCommand { get; private set; }
    public DelegateCommand PasteReplaceCommand { get; private set; }
    public DelegateCommand ResetGridCommand { get; private set; }
    #endregion

    #region UI states

    /// <summary>
    /// Adding is blocked when any selected material's category would reach an auto-managed child
    /// list; the check runs once per distinct category key.
    /// </summary>
    public Boolean CanAdd
    {
      get
      {
        if (_selectedAvailableMaterials.Any())
          return !IsMoveProhibitedByAutoAssemblyManagement(_selectedAvailableMaterials.Select(item => item.Material.Key.MaterialCategoryKey).Distinct());

        return false;
      }
    }
    /// <summary>
    /// Uses the rows the grid currently shows, after its own column filtering, and is false before
    /// the view is attached.
    /// </summary>
    public Boolean CanAddAll
    {
      get
      {
        IEnumerable<int> indexCollection = this._view != null
          ? this._view.GetVisibleAvailableMaterials()
          : Enumerable.Empty<int>();
        return indexCollection.Any() && !IsMoveProhibitedByAutoAssemblyManagement(indexCollection.Select(i => _filteredAvailableMaterials[i].Material.Key.MaterialCategoryKey).Distinct());
      }
    }
    public Boolean CanRemove
    {
      get
      {
        if (this._selectedActiveMaterials.Any())
          return !IsMoveProhibitedByAutoAssemblyManagement(_selectedActiveMaterials.Select(mat => mat.Material.Key.MaterialCategoryKey).Distinct());

        return false;
      }
    }
    public Boolean CanRemoveAll
    {
      get { return this._activeRows.Any(); }
    }
    public bool CanMoveUp
    {
      get { return this._canMoveUp; }
      set { Set(ref this._canMoveUp, value, "CanMoveUp"); }
    }
    public bool CanMoveDown
    {
      get { return this._canMoveDown; }
      set { Set(ref this._canMoveDown, value, "CanMoveDown"); }
    }
    public bool IsSortingEnabled
    {
      get { return this._isSortingEnabled; }
      set { Set(ref this._isSortingEnabled, value, "IsSortingEnabled"); }
    }
    /// <summary>
    /// Stored on the shared DataHandle rather than on this instance.
    /// </summary>
    public bool IsSortConfigExpanded
    {
      get { return Data.IsSortConfigExpanded; }
      set
      {
        if (value == Data.IsSortConfigExpanded)
          return;

        Data.IsSortConfigExpanded = value;
        OnPropertyChanged("IsSortConfigExpanded");
      }
    }
    #endregion

    #region event handlers

    /// <summary>
    /// Raised by each property filter built in BuildPropertyFilters, so editing a filter value
    /// re-filters the available grid.
    /// </summary>
    private void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      FilterMaterials();
    }

    private void OnSelectedAvailableMaterialsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged("CanAdd");
    }

    private void OnSelectedActiveMaterialsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      UpdateActiveMaterialCommandState();
    }

    /// <summary>
    /// Applies a selection without validation. An application node (no handle) clears the material
    /// categories and remembers the current category for later; a list node rebuilds the applicable
    /// categories, picks the active one and its cost category, then reloads materials and raises
    /// every dependent property.
    /// </summary>
    private void OnSelectedConsiderGroupChanged(ConsiderGroupNode value)
    {
      this._selectedConsiderNode = value;

      if (this._selectedConsiderNode.Handle == null)
      {
        // For an application node the node Id is the application category ID, which becomes the
        // shared selection.
        ApplicationCategoryHandle appCat = this.Data.ApplicationCategoryCollection.Find(this._selectedConsiderNode.Id);
        if (appCat != null)
          SelectedApplicationCategory = appCat;

        this._materialCategories.Clear();
        if (this.Data.MaterialCategoryCollection.Selected != null)
          _defaultMaterialCategoryId = this.Data.MaterialCategoryCollection.Selected.Id;
        this._selectedMaterialCategory = null;

        SelectedCostCategory = this.Block.CostCategoryCollection.Default;
      }
      else
      {
        Guid matCatId;

        // The category to keep is the one currently selected, or else the one remembered from an
        // application node, which is then consumed; otherwise it is Guid.Empty and the first
        // applicable category is used.
        if (this._selectedMaterialCategory == null)
        {
          if (this._defaultMaterialCategoryId == Guid.Empty)
            matCatId = Guid.Empty;
          else
          {
            matCatId = this._defaultMaterialCategoryId;
            this._defaultMaterialCategoryId = Guid.Empty;
          }
        }
        else
          matCatId = this._selectedMaterialCategory.Id;

        // Cleared before the list is rebuilt so that a category not applicable to the new node
        // cannot stay selected.
        this._selectedMaterialCategory = null;

        ApplicationCategoryHandle appCat = this.Data.ApplicationCategoryCollection.Find(this._selectedConsiderNode.Handle.ApplicationCategoryID);
        if (appCat != null)
          SelectedApplicationCategory = appCat;

        this._materialCategories.Clear();

        // Only non-obsolete categories applicable to the node's application category are offered;
        // for example, if the kept category is not applicable here, the first one offered is
        // selected instead.
        foreach (MaterialCategoryHandle mc in this.Data.MaterialCategoryCollection)
        {
          if (mc.IsObsolete)
            continue;

          if (!mc.IsApplicable(appCat))
            continue;

          this._materialCategories.Add(mc);
        }

        if (matCatId != Guid.Empty)
          this._selectedMaterialCategory = this._materialCategories.FirstOrDefault(mc => mc.Id == matCatId);
        if (this._selectedMaterialCategory == null)
          this._selectedMaterialCategory = this._materialCategories.FirstOrDefault();
        this.Data.MaterialCategoryCollection.Selected = this._selectedMaterialCategory;
        // The node's stored cost category is preferred; the block default is used when the stored
        // ID matches no category.
        SelectedCostCategory = this.CostCategoryCollection.FirstOrDefault(cat => cat.Id == this._selectedConsiderNode.Handle.CostCategoryID);
        if (SelectedCostCategory == null)
          SelectedCostCategory = this.Block.CostCategoryCollection.Default;
      }

      // Has no effect before InitModel, because LoadMaterials needs the view.
      LoadMaterials();

      OnPropertyChanged("MaterialCategories");
      OnPropertyChanged("SelectedMaterialCategory");
      OnPropertyChanged("SelectedConsiderGroup");
      OnPropertyChanged("SelectedCostCategory");
      OnPropertyChanged("Name");
      OnPropertyChanged("IsSealsVisible");
      OnPropertyChanged("IsForSeals");
      OnPropertyChanged("IsDefaultConsider");
      OnPropertyChanged("AvailableMaterials");
      OnPropertyChanged("ActiveRows");
      OnPropertyChanged("CanAdd");
      OnPropertyChanged("CanRemove");
      OnPropertyChanged("CanAddAll");
      OnPropertyChanged("CanRemoveAll");
      OnPropertyChanged("PropertyFilters");
      OnPropertyChanged("IsApplicationNode");
      OnPropertyChanged("EnableNodeEdit");
      OnPropertyChanged("IsNewCommandEnabled");
      OnPropertyChanged("IsAutoManageable");
      OnPropertyChanged("IsAutoManaged");
      OnPropertyChanged("IsDoubleClickMoveAllowed");

      // The tree item templates bind to the node itself, so its own notifications are raised as
      // well.
      this._selectedConsiderNode.ForcePropertyChanged("IsApplicationNode");
      this._selectedConsiderNode.ForcePropertyChanged("IsParentConsiderNode");
      this._selectedConsiderNode.ForcePropertyChanged("IsChildConsiderNode");

      //Seems this is the best time to ensure the Block Selected Consider matches and brodcast.
      //MaterialCategoryCollection associated with this application catergory has already been
      //selected at this point.  Setting SelectedConsiderGroup can be problematic is some cases
      //because it's not clear this method has been fired
      BlockSelectedConsiderGroup = this._selectedConsiderNode.Handle;

      // Raised after the block selection is updated, because the paste state depends on the newly
      // selected handle.
      OnPropertyChanged("IsPasteEnabled");
      this._selectedConsiderNode.ForcePropertyChanged("IsPasteEnabled");
    }

    /// <summary>
    /// Creates a parent list under the selected node's top-level application category, with one
    /// child list per child application category, then selects the new parent list in AddNew mode
    /// and focuses the name box. Validation errors stop it before anything is created.
    /// </summary>
    private void OnNewConsider(object parameter)
    {
      if (this._selectedConsiderNode == null)
        return;

      IList<BrokenRule> errors = base.Validate();
      if (errors != null && errors.Count > 0)
      {
        this._view.Dispatcher.BeginInvoke(new Action(() => { MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_ValidatingData, errors); }), DispatcherPriority.ContextIdle);
        return;
      }

      Guid idAppCatParent;

      // The parent is resolved to a top-level application category: an application node's own Id,
      // or the parent of the handle's category when it has one.
      if (this._selectedConsiderNode.Handle == null)
        idAppCatParent = this._selectedConsiderNode.Id;
      else
      {
        idAppCatParent = this._selectedConsiderNode.Handle.ApplicationCategoryID;
        ApplicationCategoryHandle appCat = this.Data.ApplicationCategoryCollection.Find(idAppCatParent);
        if (appCat != null && appCat.Parent != Guid.Empty)
          idAppCatParent = appCat.Parent;
      }

      ConsiderGroupHandle parentConsider = new ConsiderGroupHandle(this.Block.Id)
        {
          ApplicationCategoryID = idAppCatParent
        };
      // Falls back to the first cost category when the block has no default; the children inherit
      // the same ID.
      CostCategoryHandle cc = this.Block.CostCategoryCollection.Default;
      if (cc == null)
        cc = this.Block.CostCategoryCollection.First();
      parentConsider.CostCategoryID = cc.Id;

      this.Block.ConsiderGroupCollection.Add(parentConsider);

      bool manageAssemblyConsiderLists = MaterialsGeneralSettings.Instance.IsAssemblyConsiderListAutoManaged;

      foreach (ApplicationCategoryHandle child in this.Data.ApplicationCategoryCollection.Where(ap => ap.Parent == idAppCatParent))
      {
        ConsiderGroupHandle child3 = new ConsiderGroupHandle(this.Block.Id)
          {
            ApplicationCategoryID = child.Id,
            CostCategoryID = parentConsider.CostCategoryID
          };

        // New child lists become auto-managed only when the global setting is on and their
        // category passes IsApplicationAutoManageable.
        if (manageAssemblyConsiderLists && IsApplicationAutoManageable(child.Id))
          child3.IsAutoManaged = true;

        this.Block.ConsiderGroupCollection.Add(child3);
        parentConsider.Children.Add(child3);
      }

      //We need to clear because when we set SlectedConsiderNode to null,
      //the changes we just made will be tossed if we don't commit them
      this._selectedConsiderNode = null;
      BuildConsiderGroupTree();

      ConsiderGroupNode nodeToSelect = null;
      // The new list sits directly under the top-level node for idAppCatParent and is matched by
      // handle Id; the top node of the tree is used if no match is found.
      ConsiderGroupNode parent = this._considerGroupTree.First(n => (n.Id == idAppCatParent));

      if (parent != null)
      {
        foreach (ConsiderGroupNode child in parent.Children)
        {
          if (child.Handle != null && child.Handle.Id == parentConsider.Id)
          {
            nodeToSelect = child;
            break;
          }
        }
      }

      if (nodeToSelect == null)
        nodeToSelect = this._considerGroupTree.First();

      if (parent != null)
        parent.IsExpanded = true;

      nodeToSelect.SetIsSelected(true);

      OnSelectedConsiderGroupChanged(nodeToSelect);
      // AddNew mode lets users with only Read privilege use double-click moves (see
      // IsDoubleClickMoveAllowed).
      this.Mode = Mode.AddNew;
      this._view._materialListNameTextBox.Focus();

      HasChanges = true;
    }

    /// <summary>
    /// Deletes the block-selected list and every list in the child application categories with the
    /// same name, compared without case, then selects the top-level node for the list's application
    /// category. It does nothing when that top-level node is not found.
    /// </summary>
    private void OnDeleteConsider(object parameter)
    {
      if (BlockSelectedConsiderGroup == null)
        return;

      ConsiderGroupHandle mylistToRemove = BlockSelectedConsiderGroup;
      Guid idAppCatCurrent = mylistToRemove.ApplicationCategoryID;
      string name = mylistToRemove.Name;

      ConsiderGroupNode nodeToDel = ConsiderGroupTree.FirstOrDefault(n => (n.Id == idAppCatCurrent));
      if (nodeToDel == null)
        return;

      // The block selection is cleared before removal, so it never points at a removed handle.
      BlockSelectedConsiderGroup = null;
      this.Block.ConsiderGroupCollection.Remove(mylistToRemove);

      ApplicationCategoryHandle aCurrent = Data.ApplicationCategoryCollection.Find(idAppCatCurrent);
      HashSet<Guid> appCatChildren = new HashSet<Guid>(Data.ApplicationCategoryCollection.ChildrenOf(aCurrent.Id).Select(ac => ac.Id));

      foreach (ConsiderGroupHandle child in this.Block.ConsiderGroupCollection.Where(cg => string.Equals(cg.Name, name, StringComparison.InvariantCultureIgnoreCase) && appCatChildren.Contains(cg.ApplicationCategoryID)).ToList())
        this.Block.ConsiderGroupCollection.Remove(child);

      if (this._selectedConsiderNode != null)
      {
        ConsiderGroupNode oldNode = this._selectedConsiderNode;
        // The field is cleared before IsSelected is set to false, so that any selection callback
        // sees no current node.
        this._selectedConsiderNode = null;
        oldNode.IsSelected = false;
      }

      nodeToDel.RemoveChildNode(mylistToRemove.Id);
      // Replacing the collection with a copy forces the tree view to rebind after the child node
      // is removed.
      this._considerGroupTree = new ObservableCollection<ConsiderGroupNode>(this._considerGroupTree);
      OnPropertyChanged("ConsiderGroupTree");

      // The view's selected-item handler is switched off while the node is selected in code, so
      // the SelectedConsiderGroup setter and its validation do not run; the selection is then
      // applied directly.
      this._view.TreeViewSelectedItemChangedHandlerSwitcher(false);
      nodeToDel.IsSelected = true;
      this._view.TreeViewSelectedItemChangedHandlerSwitcher(true);

      OnSelectedConsiderGroupChanged(nodeToDel);
      HasChanges = true;
    }

    private void OnAddMaterial()
    {
      if (this._selectedAvailableMaterials.Count == 0)
        return;

      AddMaterials(this._selectedAvailableMaterials.Select(c => c.Material));
    }
    private void OnAddAllMaterial()
    {
      // Adds only the rows visible in the grid, in their grid index order.
      AddMaterials(this._view.GetVisibleAvailableMaterials().Select(i => this._filteredAvailableMaterials[i].Material));
    }
    private void OnRemoveMaterial()
    {
      if (this._selectedActiveMaterials.Count == 0)
        return;

      RemoveMaterials(this._selectedActiveMaterials);
    }
    private void OnRemoveAllMaterial()
    {
      RemoveAllMaterials();
    }
    private void OnAddMaterialDoubleClick()
    {
      AddMaterials(this._selectedAvailableMaterials.Select(c => c.Material));
    }
    private void OnRemoveMaterialDoubleClick()
    {
      RemoveMaterials(this._selectedActiveMaterials);
    }
    /// <summary>
    /// Moves each selected row one place up in the handle's list. Indices are processed in
    /// ascending order, so the topmost selection moves first; for example, selections at 2 and 3
    /// move to 1 and 2. The grid is then rebuilt and any auto-managed sibling is regenerated.
    /// </summary>
    private void OnActiveMaterialMoveUp()
    {
      if (this._selectedConsiderNode == null || this._selectedActiveMaterials.Count == 0)
        return;

      List<Int32> indicies = new List<int>();

      foreach (ConsiderMaterialItem item in this._selectedActiveMaterials)
        indicies.Add(this._selectedConsiderNode.Handle.MaterialList.IndexOf(item.Material.Id));

      // Selection order in the grid is arbitrary, so the indices are sorted before moving.
      indicies.Sort();

      foreach (int index in indicies)
      {
        this._selectedConsiderNode.Handle.MaterialList.MoveUp(index);
      }

      HasChanges = true;
      BuildActiveMaterials();
      UpdateSiblingAutoManagedAssemblyConsiderList(this._selectedConsiderNode);
    }
    private void OnActiveMaterialMoveDown()
    {
      if (this._selectedConsiderNode == null || this._selectedActiveMaterials.Count == 0)
        return;

      List<int> indicies = new List<int>();

      foreach (ConsiderMaterialItem item in this._selectedActiveMaterials)
        indicies.Add(this._selectedConsiderNode.Handle.MaterialList.IndexOf(item.Material.Id));

      indicies.Sort();
      // Moving down uses descending order, so the lowest selection moves first and does not run
      // into another selected entry below it.
      indicies.Reverse();

      foreach (int index in indicies)
      {
        this._selectedConsiderNode.Handle.MaterialList.MoveDown(index);
      }

      HasChanges = true;
      BuildActiveMaterials();
      UpdateSiblingAutoManagedAssemblyConsiderList(this._selectedConsiderNode);
    }
    private void OnSortingPropertyMoveDown()
    {
      if (this._selectedSortingCriteria == null)
        return;

      int oldIndex = this._sortingCriteriaList.IndexOf(this._selectedSortingCriteria);

      // The last criterion cannot move further down.
      if (oldIndex < 0 || oldIndex + 1 >= this._sortingCriteriaList.Count)
        return;

      MaterialSortCriteria item = this._selectedSortingCriteria;

      this._sortingCriteriaList.RemoveAt(oldIndex);
      this._sortingCriteriaList.Insert(oldIndex + 1, item);

      this._selectedSortingCriteria = item;
      // A copy of the new order is cached for the application category so that DoSave persists it.
      _sortCriteriaByAppCat[this._selectedConsiderNode.Handle.ApplicationCategoryID] = this._sortingCriteriaList.ToArray();

      OnPropertyChanged("SortingCriteriaList");
      OnPropertyChanged("SelectedSortingCriteria");
    }
    private void OnSortingPropertyMoveUp()
    {
      if (this._selectedSortingCriteria == null)
        return;

      int oldIndex = this._sortingCriteriaList.IndexOf(this._selectedSortingCriteria);

      // The first criterion cannot move further up.
      if (oldIndex < 1)
        return;

      MaterialSortCriteria item = this._selectedSortingCriteria;

      this._sortingCriteriaList.RemoveAt(oldIndex);
      this._sortingCriteriaList.Insert(oldIndex - 1, item);

      this._selectedSortingCriteria = item;
      _sortCriteriaByAppCat[this._selectedConsiderNode.Handle.ApplicationCategoryID] = this._sortingCriteriaList.ToArray();

      OnPropertyChanged("SortingCriteriaList");
      OnPropertyChanged("SelectedSortingCriteria");
    }
    /// <summary>
    /// Sorts the active rows by the checked criteria in list order; the first criterion returning
    /// non-zero decides, and ties fall back to a name comparison. The new order is then written
    /// back into the list handle.
    /// </summary>
    private void OnSorting()
    {
      if (this._selectedConsiderNode == null)
        return;

      if (this._sortingCriteriaList.Count == 0)
        return;

      List<ConsiderMaterialItem> items = this._activeRows.ToList();
      items.Sort((ConsiderMaterialItem a, ConsiderMaterialItem b) =>
      {
        foreach (MaterialSortCriteria criteria in this._sortingCriteriaList)
        {
          if (criteria.IsChecked)
          {
            int result = criteria.Compare(a.Material, b.Material);
            if (result != 0)
              return result;
          }
        }

        return string.Compare(a.Material.Name, b.Material.Name);
      });

      this._activeRows.Clear();
      items.ForEach(m => { this._activeRows.Add(m); });

      // The handle's list is replaced with the sorted keys, so the order survives a rebuild and a
      // save.
      this._selectedConsiderNode.Handle.MaterialList.Replace(this._activeRows.Select(m => m.Material.Key));
      HasChanges = true;
      UpdateSiblingAutoManagedAssemblyConsiderList(this._selectedConsiderNode);
    }

    internal void OnCopyConsiderGroup()
    {
      // Copies only the node reference; see IsPasteEnabled for when it can be pasted.
      this._copiedConsiderGroup = this.SelectedConsiderGroup;
    }
    /// <summary>
    /// Adds the copied materials to the selected list without removing any existing ones; the
    /// application categories must match.
    /// </summary>
    internal void OnPasteMergeConsiderGroup()
    {
      if (this._copiedConsiderGroup == null
      || this.SelectedConsiderGroup == null
      || this._copiedConsiderGroup.Handle == null
      || this.SelectedConsiderGroup.Handle == null
      || this._copiedConsiderGroup.Handle.ApplicationCategoryID != this.SelectedConsiderGroup.Handle.ApplicationCategoryID)
        return;

      PasteConsiderGroupItems();
    }
    internal void OnPasteReplaceConsiderGroup()
    {
      if (this._copiedConsiderGroup == null
      || this.SelectedConsiderGroup == null
      || this._copiedConsiderGroup.Handle == null
      || this.SelectedConsiderGroup.Handle == null
      || this._copiedConsiderGroup.Handle.ApplicationCategoryID != this.SelectedConsiderGroup.Handle.ApplicationCategoryID)
        return;

      // Replace first empties the target list and its linked parent or child lists, then pastes.
      ClearConsiderListMaterials();
      PasteConsiderGroupItems();
    }
    /// <summary>
    /// Pasting from a parent copies each child's materials into the target child with the same
    /// application category. Pasting from a leaf copies its materials into the selected node.
    /// AddMaterialKeys skips keys that are already present.
    /// </summary>
    private void PasteConsiderGroupItems()
    {
      if (this._copiedConsiderGroup.Children.Any())
      {
        foreach (ConsiderGroupNode child in this._copiedConsiderGroup.Children)
        {
          if (child.Handle.MaterialList != null && child.Handle.MaterialList.Any())
          {
            // The target parent must have a child with the same application category; First throws
            // otherwise.
            ConsiderGroupNode parentNode = this.SelectedConsiderGroup.Children.First(cgn => cgn.Handle.ApplicationCategoryID == child.Handle.ApplicationCategoryID);
            AddMaterialKeys(child.Handle.MaterialList, parentNode);
          }
        }
      }
      else
      {
        if (this._copiedConsiderGroup.Handle.MaterialList != null && this._copiedConsiderGroup.Handle.MaterialList.Any())
          AddMaterialKeys(this._copiedConsiderGroup.Handle.MaterialList, this._selectedConsiderNode);
      }

      UpdateMaterials();
      HasChanges = true;
    }

    private void OnResetGrid()
    {
      DxGridHelper.ResetAllGridColumnsToVisible(this._view._activeMaterialDataGrid);
    }
    #endregion

    #region public methods

    /// <summary>
    /// Attaches the view, then loads the grids and restores the saved grid customization.
    /// Facilities are set up last because they need the bound controls in place.
    /// </summary>
    internal void InitModel(ConsiderView view)
    {
      this._view = view;
      LoadMaterials();
      this.OnPropertyChanged("IsApplicationNode");
      this._view.RestoreCustomizationControls();

      //we want to initialize the push down stuff last
      //because we need the ui stuff in place 1st
      bool useMultiFacilityMode;
      // The helper's out flag decides whether the facility selector works in multi-facility mode.
      this.Facilities = MaterialManagementUIHelpers.GetPushDownFacilities(MaterialPermission.MaterialListSetup, this.Qualifiers, out useMultiFacilityMode);
      this.UseMultipleFacilityMode = useMultiFacilityMode;
      this.SelectedFacility = this._facilities.FirstOrDefault();
      // Expects at least one facility; the first one starts selected.
      this.SelectedFacility.IsSelected = true;

      //since the combobox is already bound, we need to handle the change
      //event manually
      OnPropertyChanged("SelectedFacility");
    }

    #endregion

    #region private methods
    /// <summary>
    /// Rebuilds the tree, marks application categories that have no usable list, then reselects the
    /// block's selected list, or failing that a node for the selected application category.
    /// </summary>
    private void Initialize()
    {
      this._materialCategories = new ObservableCollection<MaterialCategoryHandle>();
      if (this.Data.MaterialCategoryCollection.Selected != null)
        _defaultMaterialCategoryId = this.Data.MaterialCategoryCollection.Selected.Id;
      this._selectedMaterialCategory = null;

      // Captured before the tree is built, because later steps can change the block selection.
      ConsiderGroupHandle blockConsiderGroup = BlockSelectedConsiderGroup;

      BuildConsiderGroupTree();

      HashSet<Guid> empties = new HashSet<Guid>(GetEmptyAppCats().Select(appCat => appCat.Id));

      if (empties.Any())
      {
        // Empty categories count as unsaved changes, which keeps the screen dirty until they are
        // resolved.
        HasChanges = true;
        foreach (ConsiderGroupNode node in this._considerGroupTree)
          UpdateEmptyParentStatus(empties, node);
      }
      else
      {
        //We have to run this again in case they have eliminated the empties
        foreach (ConsiderGroupNode node in this._considerGroupTree)
          ClearEmptyParentStatus(node);
      }

      ConsiderGroupNode targetNode = null;
      // Searches the second and third tree levels for a node whose Id matches the block's selected
      // list.
      if (blockConsiderGroup != null)
      {
        foreach (ConsiderGroupNode node in this._considerGroupTree)
        {
          foreach (ConsiderGroupNode child in node.Children)
          {
            if (child.Id == blockConsiderGroup.Id)
            {
              targetNode = child;
              break;
            }

            foreach (ConsiderGroupNode child2 in child.Children)
            {
              if (child2.Id == blockConsiderGroup.Id)
              {
                targetNode = child2;
                break;
              }
            }

            if (targetNode != null)
              break;
          }
        }
      }

      // FindNodeByApplicationCategory expands the ancestors itself, so ExpandNodeAncestry is
      // needed only for the Id match.
      if (targetNode == null && SelectedApplicationCategory != null)
        targetNode = FindNodeByApplicationCategory(_considerGroupTree, SelectedApplicationCategory);
      else if (targetNode != null)
        ExpandNodeAncestry(this._considerGroupTree, targetNode);

      if (targetNode != null)
        targetNode.IsSelected = true;

      // A null target is ignored by the setter, so the previous selection stays cleared.
      SelectedConsiderGroup = targetNode;
    }

    private void TurnOffDefaultConsidersOfSameType(ConsiderGroupNode considerToMatch)
    {
      // ToList materializes the matches before their flags are changed.
      foreach (ConsiderGroupHandle consider in this.Block.ConsiderGroupCollection.Where(consider => (consider.ApplicationCategoryID == considerToMatch.Handle.ApplicationCategoryID) && (consider.Id != considerToMatch.Handle.Id)).ToList())
      {
        consider.IsDefault = false;
      }
    }
    /// <summary>
    /// Creates one node per top-level application category, ordered by name; each node gets the
    /// full sets of application categories and lists to build its children from.
    /// </summary>
    private void BuildConsiderGroupTree()
    {
      bool hasChanges = HasChanges;

      HashSet<ConsiderGroupHandle> considerGroups = new HashSet<ConsiderGroupHandle>(this.Block.ConsiderGroupCollection);
      HashSet<ApplicationCategoryHandle> appCats = new HashSet<ApplicationCategoryHandle>(this.Data.ApplicationCategoryCollection);

      ConsiderGroupTree = new ObservableCollection<ConsiderGroupNode>(this.Data.
        ApplicationCategoryCollection.Where(appCat => appCat.Parent == Guid.Empty).
        OrderBy(appCat => appCat.Name).
        Select(appCat => new ConsiderGroupNode(appCat, appCats, considerGroups, this)));

      // If building the nodes turned HasChanges on when it was off before, and validation passes,
      // those changes are committed at once and the screen is left clean.
      if (!hasChanges && HasChanges && !this.Validate().Any())
      {
        MMSController.CommitChanges();
        HasChanges = false;
      }
    }

    /// <summary>
    /// Returns the first second- or third-level node whose handle has the category, expanding its
    /// ancestors; otherwise returns the top-level node whose Id is the category or its parent. The
    /// children of each top node are searched before the top node itself is matched.
    /// </summary>
    private static ConsiderGroupNode FindNodeByApplicationCategory(IEnumerable<ConsiderGroupNode> considerGroupTree, ApplicationCategoryHandle appCat)
    {
      foreach (ConsiderGroupNode node in considerGroupTree)
      {
        foreach (ConsiderGroupNode child in node.Children)
        {
          if (child.Handle.ApplicationCategoryID == appCat.Id)
          {
            node.IsExpanded = true;
            return child;
          }

          foreach (ConsiderGroupNode child2 in child.Children)
          {
            if (child2.Handle.ApplicationCategoryID == appCat.Id)
            {
              child.IsExpanded = true;
              node.IsExpanded = true;
              return child2;
            }
          }
        }

        if (node.Id == appCat.Id || node.Id == appCat.Parent)
          return node;
      }

      return null;
    }

    /// <summary>
    /// Expands the top-level and, if needed, second-level ancestors of the node with a matching Id;
    /// only two levels below the top are searched.
    /// </summary>
    private static void ExpandNodeAncestry(IEnumerable<ConsiderGroupNode> considerGroupTree, ConsiderGroupNode selectedConsiderNode)
    {
      foreach (ConsiderGroupNode node in considerGroupTree)
      {
        foreach (ConsiderGroupNode child in node.Children)
        {
          if (child.Id == selectedConsiderNode.Id)
          {
            node.IsExpanded = true;
            return;
          }

          foreach (ConsiderGroupNode child2 in child.Children)
          {
            if (child2.Id == selectedConsiderNode.Id)
            {
              node.IsExpanded = true;
              child.IsExpanded = true;
              return;
            }
          }
        }
      }
    }

    /// <summary>
    /// Full reload, used when the node or material category changes. Active rows come first because
    /// building the sort configuration reads them. Property filters are then rebuilt from the new
    /// available materials, so any filter values are reset.
    /// </summary>
    private void LoadMaterials()
    {
      if (this._view == null)
        return;

      if (this._selectedMaterialCategory == null || this._selectedConsiderNode == null)
      {
        this._selectedAvailableMaterials.Clear();
        this._selectedActiveMaterials.Clear();
        this._availableMaterials.Clear();
        this.PropertyFilters = new List<PropertyFilter>();
        _activeRows.Clear();
        OnPropertyChanged("IsCopyEnabled");
        this._filteredAvailableMaterials.Clear();
        return;
      }

      BuildActiveMaterials();
      BuildAvailableMaterials();

      this.PropertyFilters = BuildPropertyFilters();
      FilterMaterials();
    }
    /// <summary>
    /// Refresh after an edit to the list. Unlike LoadMaterials it keeps the existing property
    /// filters and their values, and it also refreshes the move buttons and the empty-category
    /// markers.
    /// </summary>
    private void UpdateMaterials()
    {
      if (this._view == null)
        return;

      UpdateActiveMaterials();
      BuildAvailableMaterials();
      FilterMaterials();
      UpdateSortingConfiguration();
      UpdateActiveMaterialCommandState();
      UpdateEmptyApplicationCategoryStatus();
    }

    private List<PropertyFilter> BuildPropertyFilters()
    {
      if (this._selectedMaterialCategory == null)
        return new List<PropertyFilter>();

      // Each new filter is subscribed so that editing its value re-filters immediately.
      List<PropertyFilter> filters = this._selectedMaterialCategory.GetPropertyFilters(this.Data, this._availableMaterials).ToList();
      filters.ForEach(f => f.PropertyChanged += this.OnFilterPropertyChanged);
      return filters;
    }
    /// <summary>
    /// Shows the available materials that are not in the list and that every filter with a value
    /// includes, numbered from 1. For example, with five available materials, two already listed
    /// and one rejected by a filter, two rows are shown, numbered 1 and 2. The grid selection is
    /// cleared first.
    /// </summary>
    private void FilterMaterials()
    {
      this._selectedAvailableMaterials.Clear();
      this._filteredAvailableMaterials.Clear();

      if (this._availableMaterials.Count == 0)
      {
        OnPropertyChanged("FilteredAvailableMaterials");
        UpdateAvailableMaterialCommandState();
        return;
      }

      IEnumerable<MaterialHandle> availableMaterials = this._availableMaterials;
      HashSet<MaterialKey> considerList = GetConsiderListMaterials();

      // For a parent node, the excluded set is the union of its children's lists (see
      // GetConsiderListMaterials).
      if (considerList.Count > 0)
        availableMaterials = availableMaterials.Where(mat => !considerList.Contains(mat.Key));

      List<PropertyFilter> filters = this._propertyFilters.Where(pf => pf.HasFilterValue).ToList();
      if (filters.Any())
        availableMaterials = availableMaterials.Where(item => !filters.Any(f => !f.Include(item)));

      int index = 1;
      foreach (MaterialHandle item in availableMaterials)
      {
        this._filteredAvailableMaterials.Add(CreateConsiderMaterialItem(index++, item));
      }

      OnPropertyChanged("FilteredAvailableMaterials");
      UpdateAvailableMaterialCommandState();
    }

    public void UpdateAvailableMaterialCommandState()
    {
      OnPropertyChanged("CanAddAll");
    }

    /// <summary>
    /// This plays a couple roles - 
    /// 1) Build the UI (creating any new material category specific sort settings)
    /// 2) Sort the UI
    /// There are heuristics for which is which - the Sorting Criteria list carries over when the matieral category
    /// changes, so we use it as the current indicator of what state we are in.
    /// </summary>
    private void UpdateSortingConfiguration()
    {
      // Sorting applies only to base lists; application nodes and parents with children get an
      // empty, disabled configuration.
      if (this._selectedConsiderNode == null || this._selectedConsiderNode.IsApplicationNode || this._selectedConsiderNode.Children.Any())
      {
        this._selectedSortingCriteria = null;
        this._sortingCriteriaList = new ObservableCollection<MaterialSortCriteria>();
        OnPropertyChanged("SortingCriteriaList");
        OnPropertyChanged("SelectedSortingCriteria");
        IsSortingEnabled = false;
        return;
      }

      // Maps property type ID to (material category ID to accessor) across the offered categories;
      // because predefined categories are enumerated first, the property type taken from First()
      // below comes from a predefined category when one has the property.
      PropertyTypeCollection ptc = this.Data.PropertyTypeCollection;
      Dictionary<Guid, Dictionary<Guid, PropertyAccessor>> accessorLookup = new Dictionary<Guid, Dictionary<Guid, PropertyAccessor>>();

      foreach (MaterialCategoryHandle matCat in this._materialCategories.OrderByDescending(mc => mc.IsPredefined))//is predefined floats to the top of the list
      {
        foreach (PropertyAccessor pa in matCat.GetPropertyAccessors(ptc))
        {
          Guid propertyId = pa.MaterialPropertyType.PropertyTypeID;

          Dictionary<Guid, PropertyAccessor> categoryLookup;
          if (!accessorLookup.TryGetValue(propertyId, out categoryLookup))
          {
            categoryLookup = new Dictionary<Guid, PropertyAccessor>();
            accessorLookup.Add(propertyId, categoryLookup);
          }

          categoryLookup.Add(matCat.Id, pa);
        }
      }

      // Saved settings are loaded on every call; they supply the stored order and values for any
      // criteria created here.
      MaterialSortLookup settings = MaterialSortSetting.LoadMaterialSortSetting(this._controller.Organization);
      MaterialSortCriteria[] loadedSettings;
      // With cached criteria, only string and enum properties that are new to the categories get
      // criteria; existing ones have their unique values refreshed from the current active rows.
      if (this._sortCriteriaByAppCat.TryGetValue(this._selectedConsiderNode.Handle.ApplicationCategoryID, out loadedSettings))
      {
        //Build criteria for properties added to material categories - the settings on file don't contain them because
        //they didn't exist when defaults were set.
        List<MaterialSortCriteria> newCriteriaList = new List<MaterialSortCriteria>();
        foreach (KeyValuePair<Guid, Dictionary<Guid, PropertyAccessor>> pair in accessorLookup)
        {
          Dictionary<Guid, PropertyAccessor> categoryLookup = pair.Value;
          MaterialPropertyType type = categoryLookup.Values.First().MaterialPropertyType;

          if (type is StringPropertyType)
          {
            HashSet<string> uniqueStrings = GetUniqueStringValues(categoryLookup, this._activeRows.Select(ar => ar.Material));
            PropertySortCriteria matchingSetting = FindCriteria(type, loadedSettings);

            if (matchingSetting == null)
            {
              StringSortCriteria newCriteria = new StringSortCriteria(this.SelectedApplicationCategory.Id, settings, uniqueStrings, categoryLookup, type as StringPropertyType);
              newCriteria.PropertyChanged += OnSortCriteriaChanged;
              newCriteriaList.Add(newCriteria);
            }
            else
              ((StringSortCriteria)matchingSetting).UpdateUniqueValues(this.SelectedApplicationCategory.Id, settings, uniqueStrings);
          }
          else if (type is EnumPropertyType)
          {
            HashSet<string> uniqueValues = GetUniqueEnumValues(categoryLookup, this._activeRows.Select(ar => ar.Material));
            PropertySortCriteria matchingSetting = FindCriteria(type, loadedSettings);

            if (matchingSetting == null)
            {
              EnumSortCriteria newCriteria = new EnumSortCriteria(this.SelectedApplicationCategory.Id, settings, uniqueValues, categoryLookup, type as EnumPropertyType);
              newCriteria.PropertyChanged += OnSortCriteriaChanged;
              newCriteriaList.Add(newCriteria);
            }
            else
              ((EnumSortCriteria)matchingSetting).UpdateUniqueValues(this.SelectedApplicationCategory.Id, settings, uniqueValues);
          }
        }

        // New criteria are passed through the saved settings and appended after the cached ones,
        // and the cache entry is replaced with the longer array.
        if (newCriteriaList.Count > 0)
        {
          List<MaterialSortCriteria> criteriaList = loadedSettings.ToList();
          criteriaList.AddRange(settings.UpdateFromSetting(this.SelectedApplicationCategory.Id, newCriteriaList));
          loadedSettings = criteriaList.ToArray();
          _sortCriteriaByAppCat[this._selectedConsiderNode.Handle.ApplicationCategoryID] = loadedSettings;
        }

        CostCategoryHandle cc = this.SelectedCostCategory;
        if (cc == null)
          cc = this.Block.CostCategoryCollection.First();

        // Cost and price criteria compare against the current effective date of the list's cost
        // category, or of the block's first cost category when the list has none.
        EffectiveDateHandle currentDate = cc.GetCurrentCostEffectiveDate();
        CostSortCriteria costCriteria = loadedSettings.OfType<CostSortCriteria>().FirstOrDefault();
        if (costCriteria != null)
        {
          costCriteria.EffectiveDate = currentDate;
        }
        PriceSortCriteria priceCriteria = loadedSettings.OfType<PriceSortCriteria>().FirstOrDefault();
        if (priceCriteria != null)
        {
          priceCriteria.EffectiveDate = currentDate;
        }

        // The previous selection is matched again by DisplayName because the list now holds
        // different instances; if no match is found, the first criterion is selected.
        MaterialSortCriteria selection = this._selectedSortingCriteria;
        this._sortingCriteriaList = new ObservableCollection<MaterialSortCriteria>(loadedSettings);
        this._selectedSortingCriteria = this._sortingCriteriaList[0];
        OnPropertyChanged("SortingCriteriaList");

        if (selection != null)
          selection = this._sortingCriteriaList.FirstOrDefault(c => c.DisplayName == selection.DisplayName);

        if (selection == null)
          selection = this._sortingCriteriaList[0];

        this._selectedSortingCriteria = selection;
        OnPropertyChanged("SelectedSortingCriteria");
      }
      else
      {
        // With no cache entry, the full criteria list is built from scratch: cost, price, then one
        // criterion per property (real, string, enum or boolean), then material category.
        CostCategoryHandle cc = this.SelectedCostCategory;
        if (cc == null)
          cc = this.Block.CostCategoryCollection.First();
        EffectiveDateHandle currentDate = cc.GetCurrentCostEffectiveDate();
        List<MaterialSortCriteria> criteriaList = new List<MaterialSortCriteria>()
          {
            new CostSortCriteria(currentDate),
            new PriceSortCriteria(currentDate)
          };

        //Property criteria come next
        foreach (KeyValuePair<Guid, Dictionary<Guid, PropertyAccessor>> pair in accessorLookup)
        {
          Dictionary<Guid, PropertyAccessor> categoryLookup = pair.Value;
          MaterialPropertyType type = categoryLookup.Values.First().MaterialPropertyType;
          if (type is RealPropertyType)
            criteriaList.Add(new RealSortCriteria(categoryLookup, type as RealPropertyType));
          else if (type is StringPropertyType)
          {
            HashSet<String> uniqueStrings = GetUniqueStringValues(categoryLookup, this._activeRows.Select(ar => ar.Material));
            StringSortCriteria newCriteria = new StringSortCriteria(this.SelectedApplicationCategory.Id, settings, uniqueStrings, categoryLookup, type as StringPropertyType);
            newCriteria.PropertyChanged += OnSortCriteriaChanged;
            criteriaList.Add(newCriteria);
          }
          else if (type is EnumPropertyType)
          {
            HashSet<String> uniqueValues = GetUniqueEnumValues(categoryLookup, this._activeRows.Select(ar => ar.Material));
            EnumSortCriteria newCriteria = new EnumSortCriteria(this.SelectedApplicationCategory.Id, settings, uniqueValues, categoryLookup, type as EnumPropertyType);
            newCriteria.PropertyChanged += OnSortCriteriaChanged;
            criteriaList.Add(newCriteria);
          }
          else if (type is BooleanPropertyType)
          {
            HashSet<String> uniqueValues = GetUniqueStringValues(categoryLookup, this._activeRows.Select(ar => ar.Material));
            BooleanSortCriteria newCriteria = new BooleanSortCriteria(this.SelectedApplicationCategory.Id, settings, uniqueValues, categoryLookup, type as BooleanPropertyType);
            newCriteria.PropertyChanged += OnSortCriteriaChanged;
            criteriaList.Add(newCriteria);
          }
        }

        // The material category criterion includes only categories that have materials in the
        // block inventory.
        criteriaList.Add(new MaterialCategorySortCriteria(this._materialCategories.Where(mc => Block.InventoryCollection[mc.Id].MaterialIDs.Any())));
        this._sortingCriteriaList = new ObservableCollection<MaterialSortCriteria>(settings.UpdateFromSetting(this.SelectedApplicationCategory.Id, criteriaList));
        // Add rather than an indexer is used because TryGetValue has just shown that the key is
        // absent.
        this._sortCriteriaByAppCat.Add(this._selectedConsiderNode.Handle.ApplicationCategoryID, this._sortingCriteriaList.ToArray());

        this._selectedSortingCriteria = this._sortingCriteriaList[0];
        OnPropertyChanged("SortingCriteriaList");
        OnPropertyChanged("SelectedSortingCriteria");
      }

      IsSortingEnabled = true;
    }

    /// <summary>
    /// Any change to a criterion marks the screen dirty, so DoSave writes the sort settings.
    /// </summary>
    private void OnSortCriteriaChanged(object sender, PropertyChangedEventArgs e)
    {
      HasChanges = true;
    }

    /// <summary>
    /// Matches only property-based criteria, by PropertyTypeID; cost, price and category criteria
    /// never match.
    /// </summary>
    private static PropertySortCriteria FindCriteria(MaterialPropertyType propertyType, IEnumerable<MaterialSortCriteria> criteriaList)
    {
      foreach (MaterialSortCriteria criteria in criteriaList)
      {
        PropertySortCriteria propertyCriteria = criteria as PropertySortCriteria;
        if (propertyCriteria != null && propertyCriteria.MaterialPropertyType.PropertyTypeID == propertyType.PropertyTypeID)
          return propertyCriteria;
      }

      return null;
    }

    /// <summary>
    /// Collects the distinct string values of the given materials; materials whose category has no
    /// accessor, or a non-string accessor, are skipped.
    /// </summary>
    private static HashSet<string> GetUniqueStringValues(Dictionary<Guid, PropertyAccessor> matCatPropertyAccessors, IEnumerable<MaterialHandle> materials)
    {
      HashSet<string> uniqueStrings = new HashSet<string>();
      foreach (MaterialHandle mat in materials)
      {
        PropertyAccessor accessor;
        if (matCatPropertyAccessors.TryGetValue(mat.MaterialCategoryID, out accessor))
        {
          StringAccessor stringAccessor = accessor as StringAccessor;
          if (stringAccessor != null)
            uniqueStrings.Add(stringAccessor.GetValue(mat));
        }
      }

      return uniqueStrings;
    }

    /// <summary>
    /// Same as GetUniqueStringValues, but for enum accessors.
    /// </summary>
    private static HashSet<string> GetUniqueEnumValues(Dictionary<Guid, PropertyAccessor> matCatPropertyAccessors, IEnumerable<MaterialHandle> materials)
    {
      HashSet<string> uniqueValues = new HashSet<string>();
      foreach (MaterialHandle mat in materials)
      {
        PropertyAccessor accessor;
        if (matCatPropertyAccessors.TryGetValue(mat.MaterialCategoryID, out accessor))
        {
          EnumAccessor enumAccessor = accessor as EnumAccessor;
          if (enumAccessor != null)
            uniqueValues.Add(enumAccessor.GetValue(mat));
        }
      }

      return uniqueValues;
    }

    /// <summary>
    /// For a parent with children, returns the union of the children's lists, ignoring the parent's
    /// own list; otherwise returns the node's own list. Duplicate keys collapse into one.
    /// </summary>
    private HashSet<MaterialKey> GetConsiderListMaterials()
    {
      HashSet<MaterialKey> considerList;
      if (this._selectedConsiderNode.IsParentConsiderNode && this._selectedConsiderNode.Children.Any())
      {
        List<MaterialKey> keys = new List<MaterialKey>();

        foreach (ConsiderGroupNode child in this._selectedConsiderNode.Children)
          keys.AddRange(child.Handle.MaterialList);

        considerList = new HashSet<MaterialKey>(keys);
      }
      else
      {
        considerList = new HashSet<MaterialKey>(this._selectedConsiderNode.Handle.MaterialList);
      }

      return considerList;
    }

    private void BuildActiveMaterials()
    {
      if (this._selectedConsiderNode == null)
      {
        this._selectedActiveMaterials.Clear();
        _activeRows.Clear();
        OnPropertyChanged("IsCopyEnabled");
        UpdateSortingConfiguration();
        return;
      }

      UpdateActiveMaterials();
      UpdateSortingConfiguration();
      UpdateActiveMaterialCommandState();
    }
    /// <summary>
    /// Resolves each listed key to a material handle by searching the offered categories one after
    /// another. Each pass keeps only the keys still unresolved, and the loop stops once all are
    /// found; keys found in no category are left out of the rows. Previously selected rows are then
    /// reselected by material Id.
    /// </summary>
    private void UpdateActiveMaterials()
    {
      HashSet<MaterialKey> considerList = GetConsiderListMaterials();

      ID_Material_Pair[] pairs = new ID_Material_Pair[considerList.Count];
      int pairsIndex = 0;
      foreach (MaterialKey key in considerList)
      {
        // Keys are matched by EntityID only; the category part of the key plays no part in finding
        // the material.
        pairs[pairsIndex++] = new ID_Material_Pair(key.EntityID);
      }
      List<ID_Material_Pair> pairList = new List<ID_Material_Pair>(pairs);

      foreach (MaterialCategoryHandle cat in this._materialCategories)
      {
        Dictionary<Guid, MaterialHandle> matIdLookup = new Dictionary<Guid, MaterialHandle>();
        foreach (MaterialHandle mat in cat.MaterialCollection)
        {
          matIdLookup.Add(mat.Id, mat);
        }

        List<ID_Material_Pair> nextList = new List<ID_Material_Pair>();
        foreach (ID_Material_Pair matPair in pairList)
        {
          MaterialHandle retrievedMat;
          if (matIdLookup.TryGetValue(matPair.Id, out retrievedMat))
            matPair.Material = retrievedMat;
          else
            nextList.Add(matPair);
        }

        // For example, with three keys where the first category resolves two and the second
        // resolves the last, the loop stops after the second category.
        if (nextList.Count == 0)
          break;

        pairList = nextList;
      }

      // Selected Ids are saved before the rows are cleared, so the selection survives the rebuild.
      List<Guid> selectedMatIds = this._selectedActiveMaterials.Select(m => m.Material.Id).ToList();
      this._selectedActiveMaterials.Clear();
      this._activeRows.Clear();

      int index = 1;
      foreach (MaterialHandle mat in pairs.Select(pair => pair.Material))
      {
        if (mat == null)
          continue;

        _activeRows.Add(CreateConsiderMaterialItem(index++, mat));
      }

      OnPropertyChanged("ActiveRows");
      OnPropertyChanged("IsCopyEnabled");

      foreach (Guid materialId in selectedMatIds)
      {
        ConsiderMaterialItem item = this._activeRows.FirstOrDefault(m => m.Material.Id == materialId);
        if (item != null)
        {
          this._selectedActiveMaterials.Add(item);
        }
      }
    }

    /// <summary>
    /// Moving is enabled only on a base node with a selection; up is disabled when the first row is
    /// selected, and down when the last row is selected.
    /// </summary>
    private void UpdateActiveMaterialCommandState()
    {
      OnPropertyChanged("CanRemove");
      OnPropertyChanged("CanRemoveAll");

      if (this._selectedConsiderNode == null || !IsBaseNode || !this._selectedActiveMaterials.Any() || !this._activeRows.Any())
      {
        CanMoveUp = false;
        CanMoveDown = false;
      }
      else
      {
        Guid idFirst = this._activeRows.First().Material.Id;
        Guid idLast = this._activeRows.Last().Material.Id;

        CanMoveUp = !this._selectedActiveMaterials.Any(m => m.Material.Id == idFirst);
        CanMoveDown = !this._selectedActiveMaterials.Any(m => m.Material.Id == idLast);
      }
    }

    private void BuildAvailableMaterials()
    {
      if (this._selectedMaterialCategory == null || this._selectedConsiderNode == null || this._selectedConsiderNode.Handle == null || SelectedApplicationCategory == null)
      {
        this._availableMaterials = new List<MaterialHandle>();
        return;
      }

      // The inventory indexer marks which of the category's materials are enabled in this block.
      MaterialCategoryInventoryHandle lookupInventory = this.Block.InventoryCollection[this._selectedMaterialCategory.Id];
      this._availableMaterials = this._selectedMaterialCategory.LicensedMaterials.Where(m => !m.IsObsolete && lookupInventory[m.Id] && IsApplicableToNode(m)).ToList();
      this._availableMaterials.Sort((MaterialHandle a, MaterialHandle b) => this._selectedMaterialCategory.Compare(a, b));
    }

    /// <summary>
    /// A leaf list accepts materials applicable to the selected application category; a parent
    /// accepts any material applicable to at least one child's category.
    /// </summary>
    private bool IsApplicableToNode(MaterialHandle m)
    {
      bool retVal = false;

      if (!this.SelectedConsiderGroup.Children.Any())
        retVal = this.SelectedApplicationCategory.IsApplicable(m);
      else
      {
        foreach (ConsiderGroupNode node in this.SelectedConsiderGroup.Children)
        {
          if(this.Data.ApplicationCategoryCollection.Find(node.ApplicationCategoryId).IsApplicable(m))
          {
            retVal = true;
            break;
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Adds materials to the selected list and its linked lists, then selects the next available
    /// row near where the first added material was. Auto-managed lists and calls before the view is
    /// attached are ignored.
    /// </summary>
    private void AddMaterials(IEnumerable<MaterialHandle> materials)
    {
      if (this._view == null)
        return;
      if (this._selectedConsiderNode == null)
        return;
      if (this._selectedConsiderNode.Handle == null)
        return;
      if (IsAutoManaged)
        return;

      if (!materials.Any())
        return;

      Guid materialId = materials.First().Id;
      // The position of the first added material is recorded before the filtered list shrinks.
      int availableIndex = this._filteredAvailableMaterials.FindIndex(m => m.Material.Id == materialId);
      IEnumerable<MaterialKey> materialKeys = materials.Select(m => m.Key);

      AddMaterialKeys(materialKeys, this._selectedConsiderNode);
      UpdateMaterials();

      //select the next available item
      if (availableIndex >= _filteredAvailableMaterials.Count)
        availableIndex = this._filteredAvailableMaterials.Count - 1;

      if (availableIndex < 0)
        availableIndex = 0;

      if (availableIndex < this._filteredAvailableMaterials.Count)
      {
        List<int> selections = this._view.GetVisibleAvailableMaterials().ToList();
        if (selections.Count > 0)
        {
          bool setSelection = false;
          foreach (int index in selections)
          {
            if (index >= availableIndex)
            {
              availableIndex = index;
              setSelection = true;
              break;
            }
          }

          if (!setSelection)
            availableIndex = selections.Last();

          ConsiderMaterialItem item = this._filteredAvailableMaterials[availableIndex];

          // FilterMaterials has already cleared the selection, so this row becomes the only one
          // selected.
          this._selectedAvailableMaterials.Add(item);
          this._view._availableMaterialDataGrid.View.ScrollIntoView(item);
          this._view._availableMaterialDataGrid.CurrentItem = item;
        }
      }

      HasChanges = true;
    }

    /// <summary>
    /// Inserts the keys not yet in the node's list after the last selected active row, or at the
    /// end when no row is selected. The same keys are then copied into linked lists: into each
    /// applicable child for a parent node, or into the parent for a child node. Each list that is
    /// touched also regenerates its auto-managed sibling.
    /// </summary>
    private void AddMaterialKeys(IEnumerable<MaterialKey> keys, ConsiderGroupNode node)
    {
      if (!keys.Any())
        return;

      int lastIndex;

      ConsiderMaterialItem seedMaterial = this._selectedActiveMaterials.LastOrDefault();
      if (seedMaterial == null)
        lastIndex = node.Handle.MaterialList.Count() - 1;
      else
        lastIndex = node.Handle.MaterialList.IndexOf(seedMaterial.Material.Id);

      IEnumerable<MaterialKey> keysToAdd = keys.Where(k => !node.Handle.MaterialList.Contains(k));
      node.Handle.MaterialList.InsertAfter(lastIndex, keysToAdd);

      UpdateSiblingAutoManagedAssemblyConsiderList(node);

      if (node.IsParentConsiderNode)
      {
        //Add to the child app cats as well
        foreach (ConsiderGroupNode child in node.Children)
        {
          if (child.Handle == null)
            continue;

          // The category check for a child uses only the first key's material category, so all
          // keys are treated as one category; each material is still checked on its own below.
          MaterialKey sampleMat = keys.First();
          MaterialCategoryHandle sampleMatCat = this.Data.MaterialCategoryCollection.First(mc => mc.Id == sampleMat.MaterialCategoryKey);
          ApplicationCategoryHandle childAppCat = this.Data.ApplicationCategoryCollection.First(ac => ac.Id == child.Handle.ApplicationCategoryID);
          if (!sampleMatCat.IsApplicable(childAppCat))
            continue;

          int childIndex;
          if (seedMaterial == null)
            childIndex = child.Handle.MaterialList.Count() - 1;
          else
            childIndex = child.Handle.MaterialList.IndexOf(seedMaterial.Material.Id);

          IEnumerable<MaterialKey> childKeysToAdd = keys.Where(k => !child.Handle.MaterialList.Contains(k));

          foreach (MaterialKey key in childKeysToAdd)
          {
            MaterialHandle m = this.Data.FindMaterial(key);
            if (!childAppCat.IsApplicable(m))
              continue;

            // Keys are inserted one at a time after the seed position, so they keep their given
            // order in the child list.
            child.Handle.MaterialList.Insert(childIndex + 1, key);
            childIndex++;
          }

          UpdateSiblingAutoManagedAssemblyConsiderList(child);
        }
      }
      else
      {
        ConsiderGroupNode parent = this.FindParent(node);
        if (parent != null && parent.IsParentConsiderNode)
        {
          int parentIndex;
          if (seedMaterial == null)
            parentIndex = parent.Handle.MaterialList.Count() - 1;
          else
            parentIndex = parent.Handle.MaterialList.IndexOf(seedMaterial.Material.Id);

          IEnumerable<MaterialKey> parentKeysToAdd = keys.Where(k => !parent.Handle.MaterialList.Contains(k));
          parent.Handle.MaterialList.InsertAfter(parentIndex, parentKeysToAdd);

          UpdateSiblingAutoManagedAssemblyConsiderList(parent);
        }
      }
    }

    /// <summary>
    /// Removes the given rows from the selected list and from linked lists (children holding the
    /// key, or the parent), refreshes each affected auto-managed sibling once, then selects the row
    /// now at the first removed row's position.
    /// </summary>
    private void RemoveMaterials(IEnumerable<ConsiderMaterialItem> materials)
    {
      if (this._selectedConsiderNode == null)
        return;
      if (this._selectedConsiderNode.Handle == null)
        return;
      if (IsAutoManaged)
        return;

      if (!materials.Any())
        return;

      Guid materialId = materials.First().Material.Id;
      int activeIndex = this._activeRows.FindIndex(m => m.Material.Id == materialId);

      // A set, so that a list touched by several removed materials regenerates its sibling only
      // once.
      HashSet<ConsiderGroupNode> impactedConsiderGroups = new HashSet<ConsiderGroupNode>();

      foreach (ConsiderMaterialItem item in materials)
      {
        this._selectedConsiderNode.Handle.MaterialList.Remove(item.Material.Id);
        impactedConsiderGroups.Add(this._selectedConsiderNode);

        if (this._selectedConsiderNode.IsParentConsiderNode)
        {
          foreach (ConsiderGroupNode child in this._selectedConsiderNode.Children)
          {
            if (child.Handle != null && child.Handle.MaterialList.Contains(item.Material.Key))
            {
              child.Handle.MaterialList.Remove(item.Material.Id);
              impactedConsiderGroups.Add(child);
            }
          }
        }
        else
        {
          ConsiderGroupNode parent = FindParent(this._selectedConsiderNode);
          if (parent != null && parent.IsParentConsiderNode && parent.Handle != null && parent.Handle.MaterialList.Contains(item.Material.Key))
          {
            parent.Handle.MaterialList.Remove(item.Material.Id);
            impactedConsiderGroups.Add(parent);
          }
        }
      }

      foreach (ConsiderGroupNode impactedConsiderGroup in impactedConsiderGroups)
        UpdateSiblingAutoManagedAssemblyConsiderList(impactedConsiderGroup);

      UpdateMaterials();

      //select the next available item
      if (activeIndex >= this._activeRows.Count)
        activeIndex = this._activeRows.Count - 1;

      if (activeIndex < 0)
        activeIndex = 0;

      if (activeIndex < this._activeRows.Count)
      {
        ConsiderMaterialItem item = this._activeRows[activeIndex];

        this._selectedActiveMaterials.Add(item);
        this._view._activeMaterialDataGrid.View.ScrollIntoView(item);
        this._view._activeMaterialDataGrid.CurrentItem = item;
      }

      HasChanges = true;
    }

    /// <summary>
    /// Empties the selected list before a replace-paste. A parent also empties its children; a
    /// child also removes its own materials from the parent.
    /// </summary>
    private void ClearConsiderListMaterials()
    {
      if (this._selectedConsiderNode == null)
        return;
      if (this._selectedConsiderNode.Handle == null)
        return;

      if (this._selectedConsiderNode.IsParentConsiderNode)
      {
        foreach (ConsiderGroupNode child in this._selectedConsiderNode.Children)
        {
          if (child.Handle != null && child.Handle.MaterialList.Any())
            child.Handle.MaterialList.Clear();
        }
      }
      else
      {
        ConsiderGroupNode parent = FindParent(this._selectedConsiderNode);
        if (parent != null && parent.IsParentConsiderNode)
        {
          foreach (MaterialKey selectedMaterial in this._selectedConsiderNode.Handle.MaterialList)
          {
            if (parent.Handle != null && parent.Handle.MaterialList.Contains(selectedMaterial))
              parent.Handle.MaterialList.Remove(selectedMaterial);
          }
        }
      }

      this._selectedConsiderNode.Handle.MaterialList.Clear();
    }

    /// <summary>
    /// Empties the selected list and its children. For a child, the parent's list is rebuilt as the
    /// union of the children's lists; for example, a parent with A, B and C, after clearing a child
    /// that held B while a sibling holds A and C, keeps A and C.
    /// </summary>
    private void RemoveAllMaterials()
    {
      if (this._selectedConsiderNode == null)
        return;
      if (this._selectedConsiderNode.Handle == null)
        return;
      if (IsAutoManaged)
        return;
      
      this._selectedConsiderNode.Handle.MaterialList.Clear();
      UpdateSiblingAutoManagedAssemblyConsiderList(this._selectedConsiderNode);

      foreach (ConsiderGroupNode child in this._selectedConsiderNode.Children.Where(c => c.Handle != null))
      {
        child.Handle.MaterialList.Clear();
        UpdateSiblingAutoManagedAssemblyConsiderList(child);
      }

      if (this._selectedConsiderNode.IsChildConsiderNode)
      {
        ConsiderGroupNode parent = FindParent(this._selectedConsiderNode);
        if (parent != null && parent.IsParentConsiderNode && parent.Handle != null)
        {
          HashSet<MaterialKey> remainingMaterials = new HashSet<MaterialKey>(parent.Children.Where(c => c.Handle != null).SelectMany(n => n.Handle.MaterialList));

          parent.Handle.MaterialList.Clear();
          parent.Handle.MaterialList.AddRange(remainingMaterials);

          UpdateSiblingAutoManagedAssemblyConsiderList(parent);
        }
      }

      UpdateMaterials();
      HasChanges = true;
    }

    /// <summary>
    /// Searches two levels below the top: returns the top-level node for a second-level node, or
    /// the second-level node for a third-level node. Nodes are compared by reference, and top-level
    /// or unknown nodes give null.
    /// </summary>
    private ConsiderGroupNode FindParent(ConsiderGroupNode node)
    {
      foreach (ConsiderGroupNode parent in this._considerGroupTree)
      {
        foreach (ConsiderGroupNode child in parent.Children)
        {
          if (child == node)
            return parent;

          if (child.Children.Any(n => (n == node)))
            return child;
        }
      }

      return null;
    }

    /// <summary>
    /// Recomputes the empty categories for the whole block but updates the markers only in the
    /// top-level branch that contains the selected node.
    /// </summary>
    private void UpdateEmptyApplicationCategoryStatus()
    {
      if (this._selectedConsiderNode == null)
        return;

      ApplicationCategoryHandle selectedAppCat = this.Data.ApplicationCategoryCollection.Find(this._selectedConsiderNode.ApplicationCategoryId);
      Guid parentAppCatId = selectedAppCat.Parent != Guid.Empty ? selectedAppCat.Parent : selectedAppCat.Id;

      ConsiderGroupNode parentNode = this._considerGroupTree.First(p => p.Id == parentAppCatId);

      HashSet<Guid> empties = new HashSet<Guid>(GetEmptyAppCats().Select(appCat => appCat.Id));
      if (empties.Any())
        UpdateEmptyParentStatus(empties, parentNode);
      else
        ClearEmptyParentStatus(parentNode);
    }

    /// <summary>
    /// A top-level node is marked empty only when its own category is empty and none of its
    /// third-level nodes is. Each empty third-level node is marked and expands its ancestors;
    /// second-level nodes are never marked.
    /// </summary>
    private void UpdateEmptyParentStatus(HashSet<Guid> emptyAppCats, ConsiderGroupNode parent)
    {
      parent.IsEmpty = emptyAppCats.Contains(parent.ApplicationCategoryId);
      if(parent.IsEmpty)
        parent.IsExpanded = true;

      foreach (ConsiderGroupNode child in parent.Children)
      {
        foreach (ConsiderGroupNode child2 in child.Children)
        {
          if (emptyAppCats.Contains(child2.ApplicationCategoryId))
          {
            child2.IsEmpty = true;
            child.IsExpanded = true;

            parent.IsEmpty = false;
            parent.IsExpanded = true;
          }
          else
            child2.IsEmpty = false;
        }
      }
    }

    /// <summary>
    /// Clears the markers on the top-level node and its third-level nodes; second-level nodes are
    /// not touched here, as in UpdateEmptyParentStatus.
    /// </summary>
    private void ClearEmptyParentStatus(ConsiderGroupNode parent)
    {
      parent.IsEmpty = false;

      foreach (ConsiderGroupNode child in parent.Children)
      {
        foreach (ConsiderGroupNode child2 in child.Children)
        {
          child2.IsEmpty = false;
        }
      }
    }

    private bool IsApplicationAutoManageable(Guid appCatId)
    {
      ApplicationCategoryHandle appCat = this.Data.ApplicationCategoryCollection.FirstOrDefault(app => app.Id == appCatId);

      //You must be applicable to a stock or custom material category
      if (appCat == null || appCat.IsUserDefined)
        return false;

      //Assembly applications must support composite handles
      foreach (MaterialCategoryHandle matCat in Data.GetMaterialCategoriesByAppCat(appCat).Where(matCat => matCat.ApplicationGroup.Contains(appCatId)))
      {
        if (matCat.MaterialCollection.FirstOrDefault() is ILormeNixCompositeHandle)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Regenerates the selected auto-managed list from its connector sibling under the same parent;
    /// it stops at any step where no parent or connector list is found.
    /// </summary>
    private void UpdateAutoManagedAssemblyConsiderList()
    {
      ConsiderGroupNode selectedConsiderList = this._selectedConsiderNode;
      if (!selectedConsiderList.Handle.IsAutoManaged)
        return;

      ConsiderGroupNode parentList = FindParent(selectedConsiderList);
      if (parentList == null)
        return;

      ConsiderGroupNode connectorList = FindConnectorConsiderList(selectedConsiderList);

      if (connectorList == null)
        return;

      UpdateSiblingAutoManagedAssemblyConsiderList(selectedConsiderList, connectorList);
    }

    /// <summary>
    /// Called after any list is edited: if the edited list has an assembly sibling that is
    /// auto-managed, that sibling is regenerated from it.
    /// </summary>
    private void UpdateSiblingAutoManagedAssemblyConsiderList(ConsiderGroupNode connectorList)
    {
      if (connectorList == null)
        return;

      ConsiderGroupNode siblingList = FindAssemblyConsiderList(connectorList);
      if (siblingList == null || !siblingList.Handle.IsAutoManaged)
        return;

      UpdateSiblingAutoManagedAssemblyConsiderList(siblingList, connectorList);
    }

    /// <summary>
    /// The assembly list's previous contents and order are discarded and replaced by the keys
    /// computed from the connector list's handle.
    /// </summary>
    private void UpdateSiblingAutoManagedAssemblyConsiderList(ConsiderGroupNode assemblyList, ConsiderGroupNode connectorList)
    {
      HashSet<MaterialKey> matKeys = Data.GetAutoManagedAssemblyList(assemblyList.Handle.ApplicationCategoryID, connectorList.Handle);

      assemblyList.Handle.MaterialList.Clear();
      if (matKeys.Any())
        assemblyList.Handle.MaterialList.AddRange(matKeys);
    }

    /// <summary>
    /// Only child lists of auto-manageable categories can have a connector, which is found through
    /// the category manager's mapping.
    /// </summary>
    private ConsiderGroupNode FindConnectorConsiderList(ConsiderGroupNode assemblyList)
    {
      if (assemblyList == null || !assemblyList.IsChildConsiderNode)
        return null;

      if (!IsApplicationAutoManageable(assemblyList.Handle.ApplicationCategoryID))
        return null;

      Guid connectorAppCatId = ApplicationCategoryManagerBC.GetConnectorApplicationCategoryId(assemblyList.Handle.ApplicationCategoryID);
      if (connectorAppCatId == Guid.Empty)
        return null;

      return FindSiblingConsiderList(assemblyList, connectorAppCatId);
    }

    /// <summary>
    /// The inverse lookup: the given list must be a child whose own category is not
    /// auto-manageable.
    /// </summary>
    private ConsiderGroupNode FindAssemblyConsiderList(ConsiderGroupNode connectorList)
    {
      if (connectorList == null || !connectorList.IsChildConsiderNode)
        return null;

      if (IsApplicationAutoManageable(connectorList.Handle.ApplicationCategoryID))
        return null;

      Guid assemblyAppCatId = ApplicationCategoryManagerBC.GetAssemblyApplicationCategoryId(connectorList.Handle.ApplicationCategoryID);
      if (assemblyAppCatId == Guid.Empty)
        return null;

      return FindSiblingConsiderList(connectorList, assemblyAppCatId);
    }

    /// <summary>
    /// A sibling is the child of the same parent whose handle has the requested application
    /// category.
    /// </summary>
    private ConsiderGroupNode FindSiblingConsiderList(ConsiderGroupNode considerList, Guid siblingAppCatId)
    {
      ConsiderGroupNode parentList = FindParent(considerList);
      if (!parentList.IsParentConsiderNode)
        return null;

      return parentList.Children.FirstOrDefault(n => n.Handle.ApplicationCategoryID == siblingAppCatId);
    }

    /// <summary>
    /// On a parent node with auto-managed children, moving materials is blocked if any of the given
    /// material categories applies to one of those children's categories, because adds and removes
    /// on a parent are copied into its children.
    /// </summary>
    private bool IsMoveProhibitedByAutoAssemblyManagement(IEnumerable<Guid> matCatIds)
    {
      bool restricted = false;
      if (this._selectedConsiderNode != null && this._selectedConsiderNode.IsParentConsiderNode)
      {
        var autoManagedConsiderNodes = this._selectedConsiderNode.Children.Where(node => (node.Handle != null) && (node.Handle.IsAutoManaged));
        if (autoManagedConsiderNodes.Any())
        {
          IEnumerable<ApplicationCategoryHandle> autoManagedChildAppCats = autoManagedConsiderNodes.Select(node => this.Data.ApplicationCategoryCollection.Find(node.Handle.ApplicationCategoryID));
          foreach (Guid matCatId in matCatIds)
          {
            MaterialCategoryHandle matCat = this.Data.MaterialCategoryCollection.Find(matCatId);
            if (matCat != null && autoManagedChildAppCats.Any(appCat => matCat.IsApplicable(appCat)))
            {
              restricted = true;
              break;
            }
          }
        }
      }

      return restricted;
    }
    #endregion

    /// <summary>
    /// Errors for empty application categories come before the base class errors.
    /// </summary>
    public override IList<BrokenRule> Validate()
    {
      List<BrokenRule> validationErrors = ValidateConsiderLists();
      validationErrors.AddRange(base.Validate());

      return validationErrors;
    }

    /// <summary>
    /// Returns the built-in application categories with no list that can be populated. A list
    /// counts only if at least one of its keys is enabled in the block inventory; an empty list,
    /// where 0 &gt;= 0, never counts. The parent of each covered category counts as covered too.
    /// </summary>
    internal static IEnumerable<ApplicationCategoryHandle> GetEmptyAppCats()
    {
      BlockHandle block = MMSController.DataHandle.SelectedBlockHandle;

      //Get the app cats that have considers
      HashSet<Guid> appCatsWithConsiderLists = new HashSet<Guid>();

      foreach (ConsiderGroupHandle considerList in block.ConsiderGroupCollection)
      {
        if (appCatsWithConsiderLists.Contains(considerList.ApplicationCategoryID))
          continue;

        //Are we capable of populating this list?
        if (considerList.MaterialList.Where(mk => !block.InventoryCollection[mk.MaterialCategoryKey][mk.EntityID]).ToList().Count() >= considerList.MaterialList.Count())
          continue;

        appCatsWithConsiderLists.Add(considerList.ApplicationCategoryID);
      }

      //app cat parents don't have associated material lists (design decision)
      //but it makes things confusing, so we will pretend they do
      HashSet<Guid> parents = new HashSet<Guid>();
      foreach (Guid appCatId in appCatsWithConsiderLists)
      {
        ApplicationCategoryHandle appCat = MMSController.DataHandle.ApplicationCategoryCollection.Find(appCatId);
        if (appCat != null && appCat.Parent != Guid.Empty)
          parents.Add(appCat.Parent);
      }

      appCatsWithConsiderLists.UnionWith(parents);
      // Filters on ValidConsiderListRequired being false, then drops user-defined and covered
      // categories.
      return MMSController.DataHandle.ApplicationCategoryCollection.Where(appCat => !appCat.ValidConsiderListRequired && !appCat.IsUserDefined && !appCatsWithConsiderLists.Contains(appCat.Id));
    }

    /// <summary>
    /// Builds one header rule followed by one indented message line per empty category, sorted by
    /// name. A parent is left out whenever one of its children is listed, and children are shown as
    /// Parent\Child.
    /// </summary>
    internal static List<BrokenRule> CreateEmptyAppCatErrors(IEnumerable<ApplicationCategoryHandle> emptyAppCats)
    {
      List<BrokenRule> errors = new List<BrokenRule>();

      if (emptyAppCats.Any())
      {
        //List out only the children - the parents will be implicit
        var parentWithChildren = new HashSet<Guid>(emptyAppCats.Where(ac => ac.Parent != Guid.Empty).Select(ac => ac.Parent));
        emptyAppCats = emptyAppCats.Where(appCat => !parentWithChildren.Contains(appCat.Id));

        Dictionary<Guid, ApplicationCategoryHandle> appCatLookup = MMSController.DataHandle.ApplicationCategoryCollection.ToDictionary(ac => ac.Id, ac => ac);
        List<string> appCatNames = new List<string>();

        foreach (ApplicationCategoryHandle appCat in emptyAppCats)
        {
          if (appCat.Parent == Guid.Empty)
          {
            appCatNames.Add(appCat.Name);
            continue;
          }

          // A child's parent is expected in the collection; the dictionary indexer throws
          // otherwise.
          ApplicationCategoryHandle parent = appCatLookup[appCat.Parent];
          appCatNames.Add(parent.Name + @"\" + appCat.Name);
        }

        appCatNames.Sort();

        errors.Add(new BrokenRule("Message_Error_DisabledAllMaterialsForApplicationCategory"));
        foreach (string appCatName in appCatNames)
        {
          BrokenRule error = new BrokenRule("   " + appCatName) { IsMessage = true };
          errors.Add(error);
        }
      }

      return errors;
    }

    public static List<BrokenRule> ValidateConsiderLists()
    {
      return CreateEmptyAppCatErrors(GetEmptyAppCats());
    }

    /// <summary>
    /// Only the name-uniqueness rule is checked here; every other rule passes.
    /// </summary>
    public bool DoLocalValidate(object value, RuleBase rule)
    {
      if (rule is NameUniqueValidationRule)
      {
        return CheckNameUnique(value);
      }

      return true;
    }

    /// <summary>
    /// Counts lists in the selected node's application category with the given name, compared
    /// without case; the limit of fewer than two allows one match, such as the list being named.
    /// </summary>
    private bool CheckNameUnique(object value)
    {
      IEnumerable<ConsiderGroupHandle> considers = this.Block.ConsiderGroupCollection.Where(cg => cg.ApplicationCategoryID == this._selectedConsiderNode.Handle.ApplicationCategoryID);

      if (considers == null)
      {
        return true;
      }

      string name = (string)value;
      return (considers.Count(cg => String.Equals(cg.Name, name, StringComparison.InvariantCultureIgnoreCase)) < 2);
    }

    /// <summary>
    /// In multi-facility mode, pushes the block's created and removed consider groups to each
    /// selected facility after the first. Then saves every cached sort configuration, syncs the
    /// material category selection, and commits. Exceptions inside the try block become a broken
    /// rule carrying the message; the facility push runs before the try block.
    /// </summary>
    protected override ResultInfo DoSave()
    {
      if (UseMultipleFacilityMode)
      {
        // The first facility is skipped; OnFacilitySelectionChanged keeps it mutually exclusive
        // with the others.
        var opsList = this.Facilities.Skip(1).Where(f => f.IsSelected).Select(f => (f.Id, f.IsBusiness));
        if (opsList.Any())
        {
          var changeInfoFromPresentationFacility = this.Block.ConsiderGroupCollection.GetChanges();

          this.Data.ApplyConsiderGroupChanges(opsList,
                                              changeInfoFromPresentationFacility.createList,
                                              changeInfoFromPresentationFacility.removeList);
        }
      }
      
      //Store list holding all the broken rules
      List<BrokenRule> brokenRules = new List<BrokenRule>();

      try
      {
        MaterialSortLookup settings = MaterialSortSetting.LoadMaterialSortSetting(_controller.Organization);
        foreach (KeyValuePair<Guid, MaterialSortCriteria[]> pair in this._sortCriteriaByAppCat)
        {
          settings.SaveToSetting(pair.Key, pair.Value);
        }

        MaterialSortSetting.SaveMaterialSortSetting(_controller.Organization);

        // Compared by reference via the object cast, so a different instance with the same
        // category is still reassigned.
        if ((object)this._selectedMaterialCategory != this.Data.MaterialCategoryCollection.Selected)
        {
          this.Data.MaterialCategoryCollection.Selected = this._selectedMaterialCategory;
        }
        MMSController.CommitChanges();
        MaterialsExporterCache.AddChangesToCache(this._modifier.OrganizationId, UpdatedMaterialsSectionFlags.ConsiderList);
      }
      catch (Exception e)
      {
        brokenRules.Add(new BrokenRule(e.Message));
      }

      return new ResultInfo(brokenRules);
    }

    /// <summary>
    /// Discards the cached sort criteria and the current node, so Initialize selects as on first
    /// load without validating the old node.
    /// </summary>
    public override void RefreshView()
    {
      if (this._view == null)
        return;

      this._sortCriteriaByAppCat.Clear();
      _selectedConsiderNode = null;
      this.Initialize();
    }

    /// <summary>
    /// Keeps the first facility exclusive with the others. Checking it clears all others. Checking
    /// any other clears it. Clearing the last other one checks it again and makes it the selected
    /// facility.
    /// </summary>
    private void OnFacilitySelectionChanged(FacilityItem item)
    {
      FacilityItem matMgmtFac = this.Facilities.First();

      if (item.IsSelected)
      {
        //Update the SelectedFacility property
        this._selectedFacility = item;

        if (item.Id == matMgmtFac.Id)
        {
          //since mat mgmt is got selected, deselect all the rest
          foreach (var fac in this.Facilities.Skip(1))
          {
            fac.IsSelected = false;
          }
        }
      }
      else
      {
        //this.SelectedFacility property must always have a valid value
        this._selectedFacility = this.Facilities.FirstOrDefault(fac => fac.IsSelected);
      }

      //if items other than mat mgmt are selected, deselect it
      //else select it. This has to come after the the previous logic
      if (this.Facilities.Any(f => f.Id != matMgmtFac.Id && f.IsSelected))
      {
        matMgmtFac.IsSelected = false;
      }
      else
      {
        matMgmtFac.IsSelected = true;
        this._selectedFacility = matMgmtFac;
      }

      OnPropertyChanged("SelectedFacility");
    }


    /// <summary>
    /// A mutable holder, so that the resolution passes can fill in Material on the same instances
    /// that the pairs array holds in list order.
    /// </summary>
    private class ID_Material_Pair
    {
      public readonly Guid Id;
      public MaterialHandle Material;

      public Boolean IsNull
      {
        get { return this.Material == null; }
      }

      public ID_Material_Pair(Guid id)
      {
        this.Id = id;
      }
    }

    /// <summary>
    /// Builds a grid row with its part code and cost text. The cost comes from the current
    /// effective date of the selected cost category. With length costs, the text is Varies if any
    /// non-over-length entry used for costing differs from the first entry used for costing in
    /// cost, beyond the tolerance, or in unit. Otherwise that first cost, or the product's single
    /// cost, is converted to the external unit and shown as currency.
    /// </summary>
    private ConsiderMaterialItem CreateConsiderMaterialItem(int order, MaterialHandle mat)
    {
      float tolerance = .00000001f;//arbitrary (planed for enough precision to compare meters to thousands of an inch)
      string cost = string.Empty;
      UnitBaseHandle unit = null;
      // Flat-shaped categories are treated as sheeting, which selects the unit variant used for
      // conversion.
      bool materialTypeIsSheeting = (Data.MaterialCategoryCollection.Find(mat.MaterialCategoryID).ShapeItem.Shape == ShapeType.Flat);
      ProductCostHandle productCost = this.SelectedCostCategory.GetCurrentCostEffectiveDate().ProductCostCollection.Find(mat.MaterialCategoryID, mat.Id);
      if (productCost != null)
      {
        if (productCost.LengthCostCollection.Any())//length cost currently means over length
        {
          var firstCost = productCost.LengthCostCollection.FirstOrDefault(c => c.IsUsedForCosting);
          if (firstCost != null)
          {
            if (productCost.LengthCostCollection.Any(c => c.IsUsedForCosting && !c.IsOverLength && (Math.Abs(c.Cost - firstCost.Cost) >= tolerance || c.UnitBaseType != firstCost.UnitBaseType)))
              cost = "Varies";
            else
            {
              unit = UnitBaseHandle.Get(firstCost.UnitBaseType, materialTypeIsSheeting);
              float fractionalInch = unit.ConvertToExternalUnit(firstCost.Cost);
              cost = fractionalInch.ToString("C2");
            }
          }
        }
        else
        {
          unit = UnitBaseHandle.Get(productCost.UnitBaseType, materialTypeIsSheeting);
          cost = unit.ConvertToExternalUnit(productCost.Cost).ToString("C2");
        }
      }

      // The unit text is empty whenever no single cost was formatted, including the Varies case.
      string unitStr = (unit != null) ? unit.DisplayName : string.Empty;

      MaterialCategoryPartCodes lookupPartCode = this.Data.PartCodeMaterialCollection[mat.MaterialCategoryID];
      string code = string.Empty;
      if (lookupPartCode != null)
      {
        PartCodeMaterialHandle lookup = lookupPartCode.FindByMaterialID(mat.Id);
        if (lookup != null)
          code = lookup.PartCodeValue.Text;
      }

      return new ConsiderMaterialItem(order, mat, code, cost, unitStr);
    }
  }
}
