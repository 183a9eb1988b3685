/*
 * Backs the editor for one composite material: its members, and the configurations that say which
 * members apply for each combination of selection-list choices. Assigning SelectedMaterial derives
 * the selection lists from the material's configurations, picks or creates the configuration
 * matching the current choices, wraps each member in a CompositeMemberItem and filters them for
 * display. Initialize leaves standard mode and binds the view to one material. In that mode member
 * lengths and quantities come from formulas evaluated by the supplied calculators, and member
 * edits are copied back into that material. Changes are reported through CompositeElementChanged
 * and the controller's DataChangedEvent, and Cleanup ends the subscription made in the
 * constructor.
 */
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.Resources;
using LormeNix.Common.Resources.Strings;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Interfaces.MVVM;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Unity;
using Prism.Commands;
using Prism.Events;

using LormeNix.Foundation.UI.Helpers;
using Prism;
using LormeNix.Foundation.UI.ViewModel;
using Color = System.Windows.Media.Color;
using LormeNix.Common.UI.UserControls;

using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using System.Windows.Documents;

namespace LormeNix.Materials.View.Composite
{
  public class CompositeElementViewModel : ValidatableViewModel, ICleanupable
  {
    #region Private Members
    private readonly IUnityContainer _container;
    private readonly MMSController _controller;
    private CompositeElementUserControl _view;
    private FormulaLookUpViewModel _formulaLookUpViewModel;
    /// <summary>
    /// Set only by Initialize; while it is null the formula-changed commands do nothing.
    /// </summary>
    private IEnumerable<IDynamicPropertyCalculator> _calculators;
    /// <summary>
    /// Token from the constructor's controller subscription; Cleanup passes it back to unsubscribe.
    /// </summary>
    private readonly Prism.Events.SubscriptionToken _updateCompositeMembersEventToken;

    private CompositeMaterialItem _selectedMaterial;
    /// <summary>
    /// Configuration whose selections match the chosen item of every selection list; member
    /// membership tests, additions and removals all go through it.
    /// </summary>
    private CompositeConfigurationHandle _currentConfiguration;
    /// <summary>
    /// One entry per selection-list category found in any configuration of the selected material;
    /// an empty collection means configurations are not in play.
    /// </summary>
    private ObservableCollection<SelectionListItem> _selectionListItems;
    private SelectionListItem _selectedSelectionListItem;
    private bool _showAllMembers;
    /// <summary>
    /// Wrappers for every member of the selected material, unfiltered; the bound material's member
    /// list is rebuilt from this list, not from the filtered one.
    /// </summary>
    private List<CompositeMemberItem> _memberItems;
    private ObservableCollection<CompositeMemberItem> _filteredMemberItems;
    private CompositeMemberItem _selectedMemberItem;

    /// <summary>
    /// Built on the first read of CompositeMemberCategoryItems and reused afterwards.
    /// </summary>
    private CompositeMemberItem.CategoryItem[] _compositeMemberCategoryItems;
    /// <summary>
    /// Filled only as a side effect of building CompositeMemberCategoryItems, so MaterialsLookup
    /// stays null until that getter has run.
    /// </summary>
    private Dictionary<MaterialCategoryHandle, MaterialKey[]> _materialsLookup;

    /// <summary>
    /// Non-null only after Initialize received a UserDefinedComposite; it enables the member
    /// write-back in OnMemberChanged.
    /// </summary>
    private UserDefinedComposite _v4Material;
    /// <summary>
    /// Cleared by Initialize when the material is not consumer-modifiable; FilterMemberItems then
    /// ignores ShowAllMembers.
    /// </summary>
    private bool _isEditable = true;
    /// <summary>
    /// Switched off by Initialize; while true, formula recalculation is skipped and the
    /// controller's update event is filtered out.
    /// </summary>
    private bool _isStandardMode = true;
    #endregion

    #region Events
    /// <summary>
    /// Raised when a member handle changes or when a member or selection-list category is added or
    /// removed.
    /// </summary>
    public EventHandler CompositeElementChanged;
    #endregion

    #region Public Properties
    //============================================================
    internal CompositeElementUserControl View => _view;

    //============================================================
    public FormulaLookUpViewModel FormulaLookUpViewModel
    {
      get
      {
        if (_formulaLookUpViewModel == null)
        {
          // Created from the container on first use and initialized once; FindFormula searches its
          // Formulas.
          _formulaLookUpViewModel = _container.Resolve<FormulaLookUpViewModel>();
          _formulaLookUpViewModel.Initialize();
          _formulaLookUpViewModel.AreControlsFocusable = false; // Only want the dbl-click functionality on the form table. Otherwise, mouse
        }

        return _formulaLookUpViewModel;
      }
    }

    //============================================================
    public IEnumerable<IDynamicPropertyCalculator> Calculators => _calculators;

    //============================================================
    public CompositeMaterialItem SelectedMaterial
    {
      get { return _selectedMaterial; }
      set
      {
        if (value == _selectedMaterial) return;
        _selectedMaterial = value;
        OnPropertyChanged("SelectedMaterial");
        OnPropertyChanged("IsAddMemberButtonEnabled");

        // Unhooks the previous material's members before they are dropped, so their handles stop
        // raising changes into this view model.
        DetachMemberItems();
        if (_memberItems != null) _memberItems.Clear();

        // With no material every list is replaced by an empty one and the current configuration is
        // left as it was.
        if (_selectedMaterial == null)
        {
          _selectionListItems = new ObservableCollection<SelectionListItem>();
          OnPropertyChanged("SelectionListItems");
          OnPropertyChanged("SelectedSelectionListItem");

          _memberItems = new List<CompositeMemberItem>();
          FilteredMemberItems = new ObservableCollection<CompositeMemberItem>();

          OnPropertyChanged("IsConfigurable"); // bool

          return;
        }

        // Each configuration keys its selections by category id, so the distinct keys across all
        // configurations give one selection list per category.
        IEnumerable<Guid> guids = _selectedMaterial.CompositeConfigurations
          .SelectMany(cc => cc.SelectionList.Select(pair => pair.Key))
          .Distinct();

        List<SelectionListItem> selItems = new List<SelectionListItem>();
        var ascManager = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>();
        foreach (Guid id in guids)
        {
          var category = ascManager.Get(id);
          SelectionListItem selItem = new SelectionListItem(category);
          selItems.Add(selItem);
        }

        _selectionListItems = new ObservableCollection<SelectionListItem>(selItems);
        // The configuration is resolved while _memberItems is still empty, so the notification
        // loop inside UpdateCurrentConfiguration reaches no item; the loop below repeats it for
        // the newly loaded items.
        UpdateCurrentConfiguration();
        LoadMemberItems();
        foreach (var memberitem in _memberItems)
          memberitem.ForcePropertyChanged("IsInCurrentConfiguration");

        OnPropertyChanged("SelectionListItems");
        OnPropertyChanged("IsConfigurable"); // bool
        OnPropertyChanged("ShowConfigurationControl");

        UpdateElementGrid();
      }
    }

    //===================================================================
    public Visibility ShowConfigurationControl
    {
      get
      {
        // A material-bound view with no selection lists hides the configuration control; standard
        // mode always shows it.
        if (!_isStandardMode && (_selectionListItems.Count <= 0))
          return Visibility.Collapsed;

        return Visibility.Visible;
      }
    }

    //===================================================================
    public bool IsConsumerModifiable
    {
      get => _selectedMaterial != null && _selectedMaterial.IsConsumerModifiable;
    }

    //============================================================
    public ObservableCollection<SelectionListItem> SelectionListItems
    {
      get { return _selectionListItems; }
    }

    //============================================================
    public SelectionListItem SelectedSelectionListItem
    {
      get { return _selectedSelectionListItem; }
      set
      {
        if (value == _selectedSelectionListItem) return;
        _selectedSelectionListItem = value;
        OnPropertyChanged("SelectedSelectionListItem");
      }
    }

    //============================================================
    public bool ShowAllMembers
    {
      get { return _showAllMembers; }
      set
      {
        if (value == _showAllMembers) return;
        _showAllMembers = value;
        OnPropertyChanged("ShowAllMembers");

        FilterMemberItems();
      }
    }

    //============================================================
    public bool IsConfigurable
    {
      get { return _isStandardMode && _selectionListItems.Count > 0; }
    }

    //============================================================
    public IEnumerable<Guid> SelectedMemberItemIds
    {
      get
      {
        // If there are no selection lists, existing members are not configurable
        if (_selectionListItems.Count > 0)
        {
          // With selection lists, only members of the current configuration count; without them,
          // every member does.
          return _memberItems
            .Where(mi => mi.IsInCurrentConfiguration)
            .Select(mi => mi.Handle.Id);
        }
        return _memberItems.Select(mi => mi.Handle.Id);
      }
    }

    //============================================================
    public ObservableCollection<CompositeMemberItem> FilteredMemberItems
    {
      get { return _filteredMemberItems; }
      set
      {
        if (value == _filteredMemberItems) return;
        _filteredMemberItems = value;
        OnPropertyChanged("FilteredMemberItems");
      }
    }

    //============================================================
    public CompositeMemberItem SelectedMemberItem
    {
      get { return _selectedMemberItem; }
      set
      {
        if (value == _selectedMemberItem) return;
        _selectedMemberItem = value;
        OnPropertyChanged("SelectedMemberItem");
        OnPropertyChanged("IsRemoveMemberButtonEnabled");
      }
    }

    //============================================================
    public IEnumerable<CompositeMemberItem.CategoryItem> CompositeMemberCategoryItems
    {
      get
      {
        // Each non-obsolete, non-composite material category with at least one material in the
        // selected block's inventory becomes an item carrying its material keys. Application
        // categories are appended afterwards, and any for which Create returns null are dropped.
        if (_compositeMemberCategoryItems == null)
        {
          try
          {
            // A wait cursor shows during the build, and the finally block restores it even if the
            // build throws.
            if (_view != null) _view.Cursor = Cursors.Wait;

            DataHandle dataHandle = MaterialApi.Instance.DataHandle;

            List<CompositeMemberItem.CategoryItem> catItems = new List<CompositeMemberItem.CategoryItem>();

            // *-- MATERIAL CATEGORIES --*
            //create the category lookup table

            Dictionary<MaterialCategoryHandle, MaterialKey[]> matLookup = new Dictionary<MaterialCategoryHandle, MaterialKey[]>();
            foreach (MaterialCategoryHandle matCat in dataHandle.MaterialCategoryCollection)
            {
              if (matCat.IsObsolete) continue;
              if (matCat.ShapeItem.Shape == ShapeType.Composite) continue;

              MaterialCategoryInventoryHandle catInv = dataHandle.SelectedBlockHandle.InventoryCollection[matCat.Id];
              if (catInv.MaterialIDs.Any())
              {
                MaterialKey[] matKeys = catInv.MaterialIDs
                  .Select(id => new MaterialKey(matCat.Id, id))
                  .ToArray();

                matLookup.Add(matCat, matKeys);
                catItems.Add(CompositeMemberItem.CategoryItem.Create(dataHandle, this, matCat, matKeys));
              }
            }

            _materialsLookup = matLookup;

            // *-- APPLICATION CATEGORIES --*

            catItems.AddRange(dataHandle.ApplicationCategoryCollection
              .Select(appCat => CompositeMemberItem.CategoryItem.Create(dataHandle, this, appCat))
              .Where(ci => ci != null));

            // string.Compare uses the current culture, so the sort order follows it.
            catItems.Sort((x, y) => string.Compare(x.Name, y.Name));

            // Assigned only after a complete build, so a build that throws is attempted again on
            // the next read.
            _compositeMemberCategoryItems = catItems.ToArray();
          }
          finally
          {
            if (_view != null) _view.Cursor = null;
          }
        }

        return _compositeMemberCategoryItems;
      }
    }

    //============================================================
    public Dictionary<MaterialCategoryHandle, MaterialKey[]> MaterialsLookup => _materialsLookup;

    //============================================================
    public bool IsAddMemberButtonEnabled => _selectedMaterial != null;

    //============================================================
    public bool IsRemoveMemberButtonEnabled => _selectedMemberItem != null;

    //============================================================
    public bool IsEditable => _isEditable;

    //============================================================
    public bool IsStandardMode => _isStandardMode;

    #endregion

    #region Delegate Commands
    public DelegateCommand<object> AddConfigurationCommand { get; private set; }
    public DelegateCommand<object> RemoveConfigurationCommand { get; private set; }

    public DelegateCommand<object> AddMemberCommand { get; private set; }
    public DelegateCommand<object> RemoveMemberCommand { get; private set; }

    public DelegateCommand<object> QuantityFormulaChangedCommand { get; private set; }
    public DelegateCommand<object> LengthFormulaChangedCommand { get; private set; }

    public DelegateCommand DataChangedCommand { get; private set; }

    #endregion

    //============================================================
    private void OnCompositeElementChanged()
    {
      CompositeElementChanged?.Invoke(this, new EventArgs());
    }
    
    //~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~
    #region Constructor

    public CompositeElementViewModel(IUnityContainer container, MMSController controller)
    {
      _container = container;
      _controller = controller;
      _showAllMembers = true;

      _memberItems = new List<CompositeMemberItem>();
      _filteredMemberItems = new ObservableCollection<CompositeMemberItem>();
      _selectionListItems = new ObservableCollection<SelectionListItem>();

      AddConfigurationCommand = new DelegateCommand<object>(OnAddConfiguration);
      RemoveConfigurationCommand = new DelegateCommand<object>(OnRemoveConfiguration);
      AddMemberCommand = new DelegateCommand<object>(OnAddMember);
      RemoveMemberCommand = new DelegateCommand<object>(OnRemoveMember);
      QuantityFormulaChangedCommand = new DelegateCommand<object>(OnQuantityFormulaChanged);
      LengthFormulaChangedCommand = new DelegateCommand<object>(OnLengthFormulaChanged);
      DataChangedCommand = new DelegateCommand(PublishDataChangedEvent);

      // The filter lets the handler run only while IsStandardMode is false, that is after
      // Initialize; Cleanup ends the subscription.
      _updateCompositeMembersEventToken = _controller.Subscribe<UpdateCompositeMembersEvent, UpdateCompositeMembersEventArgs>(
        OnUpdateCompositeMembers, args => !IsStandardMode);
    }

    //============================================================
    internal void InitModel(CompositeElementUserControl view)
    {
      // The view is kept for the wait cursor and grid-column updates. UpdateCurrentConfiguration
      // reads the selected material's configurations.
      _view = view;
      UpdateCurrentConfiguration();
      UpdateElementGrid();
    }

    //============================================================
    public void Initialize(IMaterial v4Material, IEnumerable<IDynamicPropertyCalculator> calculators)
    {
      // Standard mode is left first, so the early returns below still leave a material-bound view
      // with no material selected.
      _isStandardMode = false;
      OnPropertyChanged("IsStandardMode");

      // Null when the material is not a UserDefinedComposite; the write-back and the item-level
      // PropertyChanged hooks are then skipped.
      _v4Material = v4Material as UserDefinedComposite;
      _calculators = calculators;

      // initially, the display should be set to the standard lumber display mode

      _showAllMembers = false;

      // ShowAllMembers was just set without notification and before SelectedMaterial is assigned,
      // so the first filtering shows only current-configuration members whenever selection lists
      // exist. The material is located through its category; a non-composite category or a missing
      // material ends here with nothing selected.
      DataHandle dataHandle = MaterialApi.Instance.DataHandle;
      CompositeMaterialCategoryHandle catHandle = dataHandle.MaterialCategoryCollection.Find(v4Material.MaterialCategoriesId)
                as CompositeMaterialCategoryHandle;

      if (catHandle == null) return;

      CompositeMaterialHandle matHandle = catHandle.FindMaterial(v4Material.Id) as CompositeMaterialHandle;
      if (matHandle == null) return;

      List<MaterialPropertyType> propTypes = catHandle.GetEditPropertyTypes(dataHandle.PropertyTypeCollection).ToList();
      // Assigning SelectedMaterial runs the whole load path in its setter.
      SelectedMaterial = CompositeMaterialItem.CreateExisting(propTypes, matHandle);

      // Read after the load, so the first filtering still ran with IsEditable true; with
      // ShowAllMembers false that makes no difference to what was shown.
      _isEditable = SelectedMaterial.IsConsumerModifiable;
      OnPropertyChanged("IsEditable");
    }

    #endregion

    //~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~

    //============================================================
    private void LoadMemberItems()
    {
      // detach
      DetachMemberItems();

      // Every member of the selected material gets a fresh wrapper; the old wrappers were detached
      // just before.
      _memberItems = new List<CompositeMemberItem>(
        _selectedMaterial.CompositeMembers.Select(m => new CompositeMemberItem(this, m)));

      foreach (CompositeMemberItem item in _memberItems)
      {
        // Any property change on a member handle raises CompositeElementChanged and, for a bound
        // material, rewrites that material's member list.
        item.Handle.PropertyChanged += OnCompositeValueChanged;
      }

      // notifications for v4 material - only required for MemberValue
      if (_v4Material != null)
      {
        foreach (CompositeMemberItem item in _memberItems)
          item.PropertyChanged += OnCompositeItemChanged;
      }

      FilterMemberItems();
    }

    //============================================================
    private void DetachMemberItems()
    {
      if (_memberItems == null) return;
      foreach (CompositeMemberItem item in _memberItems)
      {
        // Removing a handler that was never added has no effect, so items hooked only to their
        // handles are detached the same way.
        item.Handle.PropertyChanged -= OnCompositeValueChanged;
        item.PropertyChanged -= OnCompositeItemChanged;
      }
    }

    //============================================================
    private void OnCompositeValueChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      OnCompositeElementChanged();
      OnMemberChanged();
    }

    //============================================================
    private void OnCompositeItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Item-level changes matter only for the write-back, and only MemberValue triggers it.
      if (e.PropertyName == "MemberValue") OnMemberChanged();
    }

    //============================================================
    private void FilterMemberItems()
    {
      // Everything is shown when ShowAllMembers is on and the material is editable, or when there
      // are no selection lists; otherwise only current-configuration members are shown. Example:
      // ShowAllMembers true, IsEditable false and two selection lists give the filtered view.
      if ((_showAllMembers && _isEditable) || _selectionListItems.Count == 0)
        // Show every member item
        FilteredMemberItems = new ObservableCollection<CompositeMemberItem>(_memberItems);
      else
        // Show only member items that apply
        FilteredMemberItems = new ObservableCollection<CompositeMemberItem>(
          _memberItems.Where(m => m.IsInCurrentConfiguration));

      // re-calculate the length and quantity before the upcoming selected item check
      UpdateMemberItemsLengthAndQuantity();

      // The current member item may not exist in the filtered list by definition so always assign the first filtered member
      if (_selectedMemberItem == null || !_filteredMemberItems.Any(m => m.Handle.Id == _selectedMemberItem.Handle.Id))
        SelectedMemberItem = _filteredMemberItems.FirstOrDefault();
    }

    //============================================================
    internal void UpdateMemberItemsLengthAndQuantity()
    {
      // Formulas are evaluated only for a material-bound view, and only for the members currently
      // shown.
      if (IsStandardMode) return;

      foreach (var memberItem in FilteredMemberItems)
      {
        CalculateMemberItemLength(memberItem);
        CalculateMemberItemQuantity(memberItem);
      }
    }

    //============================================================
    public Formula FindFormula(Guid idFormula)
    {
      // An empty id, or an id not in the lookup's formula list, gives null; the first call creates
      // the formula lookup.
      if (idFormula != Guid.Empty)
      {
        var displayFormula = FormulaLookUpViewModel.Formulas.FirstOrDefault(df => df.Formula.Id == idFormula);
        if (displayFormula != null)
        {
          return displayFormula.Formula;
        }
      }
      return null;
    }

    //============================================================
    public bool IsMemberInConfiguration(Guid idMember)
    {
      // The member is matched by id against the current configuration's member list.
      return _currentConfiguration.MemberList.Any(id => id == idMember);
    }

    //============================================================
    public void AddMemberToConfiguration(Guid idMember)
    {
      _currentConfiguration.AddMember(idMember);
    }

    //============================================================
    public void RemoveMemberFromConfiguration(Guid idMember)
    {
      _currentConfiguration.RemoveMember(idMember);
    }

    //============================================================
    private void UpdateCurrentConfiguration()
    {
      // Each loaded item re-raises IsInCurrentConfiguration because its answer depends on the
      // configuration just chosen.
      _currentConfiguration = FindCurrentConfiguration();
      foreach (CompositeMemberItem m in _memberItems)
        m.ForcePropertyChanged("IsInCurrentConfiguration");
    }

    //============================================================
    private CompositeConfigurationHandle FindCurrentConfiguration()
    {
      // Collects the chosen item id of every selection list; with no lists the set is empty.
      HashSet<Guid> matchingSet = new HashSet<Guid>(
        _selectionListItems.Select(item => item.SelectedItem.Id));

      foreach (CompositeConfigurationHandle cc in _selectedMaterial.CompositeConfigurations)
      {
        // The first configuration that accepts the set wins, so the order of
        // CompositeConfigurations decides between several matches.
        if (cc.IsMatch(matchingSet)) return cc;
      }

      // When none matches, a configuration for exactly these category and item pairs is created
      // and added to the material, so a configuration is always returned.
      CompositeConfigurationHandle config = new CompositeConfigurationHandle(
        _selectionListItems.Select(item
            => new KeyValuePair<Guid, Guid>(item.Category.Id, item.SelectedItem.Id)));

      _selectedMaterial.AddCompositeConfiguration(config);
      return config;
    }

    //============================================================
    private void UpdateElementGrid()
    {
      OnPropertyChanged("IsConfigurable");
      // Resets each grid column's display position to its order in the Columns collection, and
      // only while the element is configurable.
      if (_view != null && IsConfigurable)
      {
        int i = 0;
        foreach (var column in _view._compositeMemberItemsGridControl.Columns)
        {
          column.VisibleIndex = i++;
        }
      }
    }

    //============================================================
    private void OnAddConfiguration(object parameter)
    {
      if (_selectedMaterial == null) return;

      CompositeConfigurationWindow dialog = _container.Resolve<CompositeConfigurationWindow>();
      MaterialManagementUIHelpers.SetParentWinHnd(dialog, IntPtr.Zero);
      // The dialog receives the categories already in use.
      dialog.ViewModel.Initialize(_selectionListItems.Select(s => s.Category));
      bool? result = dialog.ShowDialog();
      if (result != true) return;

      // A cancelled dialog, no chosen category, or a category without items leaves everything
      // unchanged.
      if (dialog.ViewModel.SelectedCategory == null
        || !dialog.ViewModel.SelectedCategory.ApplicationSelectionListItems.Any())
        return;

      ApplicationSelectionListCategory cat = dialog.ViewModel.SelectedCategory;
      // Item ids are taken in ItemOrder; the first goes into the existing configurations and each
      // further one into copies.
      List<Guid> selectionListItemIds = cat.ApplicationSelectionListItems
        .OrderBy(i => i.ItemOrder)
        .Select(i => i.Id)
        .ToList();

      List<CompositeConfigurationHandle> newHandles = new List<CompositeConfigurationHandle>();
      // Example: two existing configurations and a category with three items give each existing
      // one item 0, plus two copies each for items 1 and 2, for six configurations in all.
      foreach (CompositeConfigurationHandle config in _selectedMaterial.CompositeConfigurations)
      {
        config.AddSelection(cat.Id, selectionListItemIds[0]); // item 0 is the first selection added

        for (int i = 1; i < selectionListItemIds.Count; i++)
        {
          CompositeConfigurationHandle newConfig = new CompositeConfigurationHandle(config);
          newConfig.AddSelection(cat.Id, selectionListItemIds[i]);
          newHandles.Add(newConfig);
        }
      }

      // The copies are added only after the loop, so the loop never enumerates configurations it
      // created itself.
      foreach (CompositeConfigurationHandle config in newHandles)
      {
        _selectedMaterial.AddCompositeConfiguration(config);
      }

      // Fields are assigned directly, so the notifications below are raised explicitly.
      _selectedSelectionListItem = new SelectionListItem(cat);
      _selectionListItems.Add(_selectedSelectionListItem);

      OnPropertyChanged("SelectionListItems");
      OnPropertyChanged("SelectedSelectionListItem");
      OnCompositeElementChanged();

      UpdateElementGrid();
    }

    //============================================================
    private void OnRemoveConfiguration(object parameter)
    {
      if (_selectedMaterial == null || _selectedSelectionListItem == null) return;

      // Configurations are grouped by the set of selected item ids left once the category is
      // removed; the comparer makes equal sets share one key.
      Dictionary<ApplicationSelectionListSet, List<CompositeConfigurationHandle>> newConfigs
        = new Dictionary<ApplicationSelectionListSet, List<CompositeConfigurationHandle>>(
          new ApplicationSelectionListSet.EqualityComparer());

      ApplicationSelectionListCategory cat = _selectedSelectionListItem.Category;

      foreach (CompositeConfigurationHandle config in _selectedMaterial.CompositeConfigurations)
      {
        // RemoveSelection changes each configuration in place before it is grouped.
        config.RemoveSelection(cat.Id);
        ApplicationSelectionListSet selSet = new ApplicationSelectionListSet(config.SelectionList);

        List<CompositeConfigurationHandle> selConfigList;
        if (!newConfigs.TryGetValue(selSet, out selConfigList))
        {
          selConfigList = new List<CompositeConfigurationHandle>();
          newConfigs.Add(selSet, selConfigList);
        }

        selConfigList.Add(config);
      }

      foreach (List<CompositeConfigurationHandle> configList in newConfigs.Values)
      {
        // Example: two items of one category times three of the removed one gave six
        // configurations; grouping yields two groups of three. Each leader absorbs the others'
        // members, and the others are removed, leaving two. If the current configuration was
        // merged away, the leader replaces it.
        if (configList.Count > 1)
        {
          CompositeConfigurationHandle leader = configList[0];
          for (int i = 1; i < configList.Count; i++)
          {
            CompositeConfigurationHandle config = configList[i];
            leader.MergeMemberList(config.MemberList);
            _selectedMaterial.RemoveCompositeConfiguration(config);
            if (config == _currentConfiguration) _currentConfiguration = leader;
          }
        }
      }

      // Selection moves to the item that took the removed one's place, or to the new last item.
      // Example: removing index 2 of three leaves a count of 2, so index 1 is chosen; removing the
      // only item yields index -1 and no selection.
      int index = _selectionListItems.IndexOf(_selectedSelectionListItem);
      _selectionListItems.Remove(_selectedSelectionListItem);
      if (index == _selectionListItems.Count) index--;
      _selectedSelectionListItem = index < 0 ? null : _selectionListItems[index];

      OnPropertyChanged("SelectionListItems");
      OnPropertyChanged("SelectedSelectionListItem");
      OnCompositeElementChanged();

      UpdateElementGrid();
    }

    //============================================================
    private void OnAddMember(object parameter)
    {
      if (_selectedMaterial == null) return;

      // A new member is added and every wrapper is rebuilt, which also refilters the list and
      // selects the first shown member when the old selection is gone.
      CompositeMemberHandle member = new CompositeMemberHandle();
      _selectedMaterial.AddCompositeMember(member);
      LoadMemberItems();
      OnCompositeElementChanged();
    }

    //============================================================
    private void OnRemoveMember(object parameter)
    {
      if (_selectedMaterial == null || _selectedMemberItem == null) return;
      _selectedMaterial.RemoveCompositeMember(_selectedMemberItem.Handle);
      LoadMemberItems();
      OnCompositeElementChanged();
    }

    //============================================================
    public void OnSelectionListItemSelectionChanged()
    {
      // The configuration is chosen before filtering because the filter reads it; the published
      // event carries no material.
      UpdateCurrentConfiguration();
      FilterMemberItems();

      _controller.Publish<DataChangedEvent, DataChangedEventArgs>(
        new DataChangedEventArgs(this, null, Guid.Empty));
    }

    //============================================================
    private void OnMemberChanged()
    {
      // Replaces the bound material's member list wholesale from all loaded items in their current
      // order, converting each handle.
      if (_v4Material == null) return;
      var members = _v4Material.GetCompositeMembers();
      members.Clear();
      members.AddRange(
        _memberItems.Select(item =>
          MaterialExchange.CreateCompositeMember(_v4Material.Id, item.Handle)));
    }

    //============================================================
    private void OnQuantityFormulaChanged(object parameter)
    {
      // Ignored in standard mode or without calculators; the parameter must be the
      // CompositeMemberItem whose formula changed.
      if (IsStandardMode || Calculators == null) return;

      if (parameter is CompositeMemberItem memberItem)
        CalculateMemberItemQuantity(memberItem);
    }

    //============================================================
    private void CalculateMemberItemQuantity(CompositeMemberItem memberItem)
    {
      // A missing formula, an error or a non-numeric result leaves the quantity unchanged.
      // Math.Round with 0 digits rounds halves to even, so 2.5 gives 2 and 3.5 gives 4, before the
      // cast to Int16.
      if (memberItem.QuantityFormula == null) return;
      Result result = memberItem.QuantityFormula.CalculateResult(Calculators);

      if (!result.HasError && result is NumberResult)
        memberItem.Quantity = (Int16)Math.Round(((NumberResult)result).Value, 0);
    }

    //============================================================
    private void OnLengthFormulaChanged(object parameter)
    {
      // Same conditions as the quantity command, applied to the length formula.
      if (IsStandardMode || Calculators == null) return;

      if (parameter is CompositeMemberItem memberItem)
        CalculateMemberItemLength(memberItem);
    }

    //============================================================
    private void CalculateMemberItemLength(CompositeMemberItem memberItem)
    {
      if (memberItem.LengthFormula == null) return;
      // A missing formula, an error or a non-numeric result leaves the length unchanged; a numeric
      // result is narrowed to Single without rounding.
      Result result = memberItem.LengthFormula.CalculateResult(Calculators);

      if (!result.HasError && result is NumberResult)
        memberItem.Length = (Single)((NumberResult)result).Value;
    }

    //============================================================
    private void OnUpdateCompositeMembers(UpdateCompositeMembersEventArgs args)
    {
      // Reached only outside standard mode because of the subscription filter set in the
      // constructor.
      UpdateMemberItemsLengthAndQuantity();
    }

    //============================================================
    private void PublishDataChangedEvent()
    {
      // Unlike the selection-change event, this one carries the bound material.
      _controller.Publish<DataChangedEvent, DataChangedEventArgs>(
        new DataChangedEventArgs(this, _v4Material, Guid.Empty));
    }
    #region ICleanupable

    public void Cleanup()
    {
      // Ends the constructor's subscription so the controller stops calling into this instance.
      _controller.Unsubscribe<UpdateCompositeMembersEvent, UpdateCompositeMembersEventArgs>(
        _updateCompositeMembersEventToken);
    }

    #endregion

    //~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~

    private class ApplicationSelectionListSet
    {
      /// <summary>
      /// Holds only the selected item ids, the values of the pairs; category ids are ignored.
      /// </summary>
      private readonly HashSet<Guid> _set;

      public ApplicationSelectionListSet(IEnumerable<KeyValuePair<Guid, Guid>> pairs)
      {
        _set = new HashSet<Guid>(pairs.Select(s => s.Value));
      }

      public class EqualityComparer : IEqualityComparer<ApplicationSelectionListSet>
      {
        public bool Equals(ApplicationSelectionListSet x, ApplicationSelectionListSet y)
        {
          return x._set.SetEquals(y._set);
        }

        public int GetHashCode(ApplicationSelectionListSet obj)
        {
          // Equal sets always have equal counts, so the count is a consistent hash; sets of the
          // same size share a bucket and are separated by Equals.
          return obj._set.Count;
        }
      }
    }
    // End of class ApplicationSelectionListSet
  }
}
