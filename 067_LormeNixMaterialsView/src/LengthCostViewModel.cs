using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Clipboard = System.Windows.Clipboard;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Exposes properties and commands used by the LengthCostEditor view to edit length costs.
    /// </summary>
    public sealed class LengthCostViewModel : EmptyViewModel, ICostViewModel, IViewAware<LengthCostGrid>, ICreatesCustomLengths, ILocalValidatable
    {
        private static readonly int _numberOfColumnsToKeepOnLeft = 1;

        private LengthCostGrid _view;
        private CostingViewModel _parentViewModel;
        private List<MaterialDisplayHandle> _allMaterials;
        private ObservableCollection<MaterialDisplayHandle> _filteredMaterials;
        private ObservableCollection<MaterialDisplayHandle> _selectedMaterials;
        private MaterialDisplayHandle _activeMaterial;
        private ObservableCollection<LengthCostItem> _lengthCostItems;
        private LengthCostItem _selectedLengthCostItem;
        private SelectedLengthCostItems _selectedLengthCostItems;
        private bool _canApplyChange;
        private bool _suspendLoadCosts;
        private bool? _isAllInStock;
        private bool? _isAllInUse;
        private LengthCostGrid _lengthCostGrid;

        #region Properties
        public IList<Guid> Qualifiers => MMSController.DataHandle.Qualifiers;

        /// <summary>
        /// Gets the cost view model containing this editor.
        /// </summary>
        public CostingViewModel ParentViewModel => _parentViewModel;

        /// <summary>
        /// Gets or sets the current material category.
        /// </summary>
        /// <exception cref="ArgumentNullException">The value is null.</exception>
        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get { return _parentViewModel.SelectedMaterialCategory; }
            set
            {
                OnPropertyChanged("SelectedMaterialCategory");
                if (value.IsStockLength)
                {
                    //The UnitBaseGroup is derived from the material category using the GetUnitBaseGroup extension method that currently only applies to LengthCategories or FastenerCategories.
                    UnitBaseGroup = SelectedMaterialCategory.GetUnitBaseGroup();
                    LoadMaterials();
                }
                else
                {
                    // A non stock-length category empties all lists, but no change notification is
                    // raised for them here.
                    _selectedLengthCostItems.Clear();
                    _lengthCostItems = new ObservableCollection<LengthCostItem>();
                    _filteredMaterials = new ObservableCollection<MaterialDisplayHandle>();
                    _allMaterials = new List<MaterialDisplayHandle>();
                }
            }
        }

        /// <summary>
        /// Gets the materials to list in the left pane.
        /// </summary>
        public ObservableCollection<MaterialDisplayHandle> FilteredMaterials => _filteredMaterials;

        /// <summary>
        /// Gets or sets the materials selected for editing cost.
        /// </summary>
        public ObservableCollection<MaterialDisplayHandle> SelectedMaterials => _selectedMaterials;

        /// <summary>
        /// Gets or sets the active material.
        /// </summary>
        public MaterialDisplayHandle ActiveMaterial
        {
            get
            {
                return _activeMaterial;
            }
            set
            {
                if (value == _activeMaterial)
                {
                    return;
                }
                _activeMaterial = value;
                OnPropertyChanged(nameof(ActiveMaterial));
            }
        }

        /// <summary>
        /// Gets the selected materials.
        /// </summary>
        private IEnumerable<LengthMaterialItem> SelectedLengthMaterials => _selectedMaterials.Select(static i => i.Tag as LengthMaterialItem).Where(static i => i != null);

        /// <summary>
        /// Gets or sets whether time saver should be set for the selected materials.
        /// When this property is set, the value is applied to all the selected materials.
        /// </summary>
        public bool? IsCycleToNextMaterial
        {
            // The result is tri-state across the selected materials. It is null when some
            // materials cycle and others don't, true or false when all agree, and false when
            // nothing is selected, because Any on an empty sequence is false.
            get => _filteredMaterials == null ? false : SelectedLengthMaterials.Any(i => i.IsCycleToNextMaterial) && SelectedLengthMaterials.Any(i => !i.IsCycleToNextMaterial) ? null : SelectedLengthMaterials.Any(i => i.IsCycleToNextMaterial);
            set
            {
                // A null value carries no state to apply to the materials, so it is ignored.
                if (value.HasValue)
                {
                    foreach (LengthMaterialItem item in SelectedLengthMaterials)
                    {
                        item.IsCycleToNextMaterial = value.Value; // When this changes an event is fired to call OnLengthItemPropertyChanged.
                    }

                    OnPropertyChanged(nameof(IsCycleToNextMaterial));
                }
            }
        }

        /// <summary>
        /// Gets the cost items for the selected materials.
        /// </summary>
        public ObservableCollection<LengthCostItem> LengthCostItems
        {
            get
            {
                return _lengthCostItems;
            }
            set
            {
                if (value == _lengthCostItems)
                {
                    return;
                }
                _lengthCostItems = value;
                OnPropertyChanged(nameof(LengthCostItems));
                SetAllStockCostingStates();
            }
        }

        /// <summary>
        /// Gets the currently selected length cost item.
        /// </summary>
        public LengthCostItem SelectedLengthCostItem
        {
            get
            {
                return _selectedLengthCostItem;
            }
            set
            {
                Set(ref _selectedLengthCostItem, value, nameof(SelectedLengthCostItem));
            }
        }

        /// <summary>
        /// Gets the current selected length cost items.
        /// </summary>
        public SelectedLengthCostItems SelectedLengthCostItems => _selectedLengthCostItems;

        /// <summary>
        /// Gets whether the costs differ for the selected lengths.
        /// </summary>
        internal bool IsSelectedLengthCostDiffers => _selectedLengthCostItems.IsDiffers;

        /// <summary>
        /// Gets or sets the current unit base group for use when calculating cost per measure.
        /// </summary>
        public UnitBaseGroup UnitBaseGroup
        {
            get
            {
                return _selectedLengthCostItems.UnitBaseGroup;
            }
            set
            {
                _selectedLengthCostItems.UnitBaseGroup = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the apply change conditions are valid.
        /// </summary>
        public bool CanApplyChange
        {
            get
            {
                return _canApplyChange;
            }
            set
            {
                if (value == _canApplyChange) { return; }
                _canApplyChange = value;
                OnPropertyChanged(nameof(CanApplyChange));
            }
        }

        /// <summary>
        /// Gets whether the clipboard contains data this can paste.
        /// </summary>
        public bool CanPasteMaterialCosts => Clipboard.ContainsData(GetClipboardFormatString());
        
        /// <summary>
        /// Gets whether this can add a custom length.
        /// </summary>
        public bool IsAddCustomLengthEnabled => _selectedLengthCostItems.Count == 1;

        /// <summary>
        /// Gets whether this can remove a cost.
        /// </summary>
        public bool IsRemoveCustomLengthEnabled => (from i in _selectedLengthCostItems where !i.IsOverLength && !i.IsRandomLength select i).Any();

        /// <summary>
        /// Gets or sets all the in stock checkboxes for the cost items to checked and unchecked.
        /// </summary>
        public bool? IsAllInStock
        {
            get
            {
                return _isAllInStock;
            }
            set
            {
                if (value == _isAllInStock)
                {
                    return;
                }

                // A null value, such as the third state of a tri-state checkbox, turns the mixed
                // state into false and otherwise flips the current value. For example, null on a
                // current true gives false. After this line _isAllInStock is never null, so the
                // .Value below cannot throw.
                _isAllInStock = value ?? (_isAllInStock == null ? false : !_isAllInStock.Value);

                OnPropertyChanged(nameof(IsAllInStock));

                foreach (LengthCostItem i in _lengthCostItems)
                {
                    // The handler is detached only around the single assignment and reattached at
                    // once. Every item stays subscribed, and one aggregate refresh runs afterwards
                    // in OnIsStockedChanged.
                    i.PropertyChanged -= _selectedLengthCostItems.OnLengthItemPropertyChanged; //Temporarily remove event so that thousands of 'LengthCostItem' changed events aren't called when the 'In Stock' checkboxes for the 'LengthCostItems' are clicked.
                    i.IsStocked = _isAllInStock.Value;
                    i.PropertyChanged += _selectedLengthCostItems.OnLengthItemPropertyChanged;
                }

                OnIsStockedChanged();
            }
        }

        /// <summary>
        /// Gets or sets all the use costing checkboxes for the cost items to checked and unchecked.
        /// </summary>
        public bool? IsAllInUse
        {
            get
            {
                return _isAllInUse;
            }
            set
            {
                if (value == _isAllInUse)
                {
                    return;
                }

                // This follows the same rule as IsAllInStock. A null request resolves to false
                // when the state is mixed and to the inverse otherwise, so the loop below always
                // has a concrete value.
                _isAllInUse = value ?? (_isAllInUse == null ? false : !_isAllInUse.Value);

                OnPropertyChanged(nameof(IsAllInUse));

                foreach (LengthCostItem i in _lengthCostItems)
                {
                    // Detaching and reattaching around each assignment keeps the subscription
                    // count per item at one and defers the refresh to OnIsUsedForCostingChanged.
                    i.PropertyChanged -= _selectedLengthCostItems.OnLengthItemPropertyChanged; //Temporarily remove event so that thousands of 'LengthCostItem' changed events aren't called when the 'Use For Costing' checkboxes for the 'LengthCostItems' are clicked.
                    i.IsUsedForCosting = _isAllInUse.Value;
                    i.PropertyChanged += _selectedLengthCostItems.OnLengthItemPropertyChanged;
                }

                OnIsUsedForCostingChanged();
            }
        }

        //Don't remove implementation required by 'IViewAware<LengthCostGrid>'.
        public LengthCostGrid View => _lengthCostGrid;


        public DelegateCommand<object> SelectLengthCostCommand { get; private set; }

        public DelegateCommand AddCustomLengthCommand { get; private set; }

        public DelegateCommand RemoveCustomLengthCommand { get; private set; }

        public DelegateCommand CopyMaterialCostsCommand { get; private set; }

        public DelegateCommand PasteMaterialCostsCommand { get; private set; }

        /// <summary>
        /// Gets the command that is invoked to reset the grid to its default state so all columns are visible.
        /// </summary>
        public DelegateCommand ResetGridCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a new instance of the <see cref="LengthCostViewModel"/>.
        /// <exception cref="ArgumentNullException">The <paramref name="controller.DataHandle"/> is null.</exception>
        /// </summary>
        public LengthCostViewModel(MMSController controller, LengthCostGrid view)
        {
            if (MMSController.DataHandle == null)
            {
                throw new ArgumentNullException("controller.DataHandle");
            }

            _lengthCostGrid = view;

            _allMaterials = new List<MaterialDisplayHandle>();

            _selectedMaterials = new ObservableCollection<MaterialDisplayHandle>();
            _selectedMaterials.CollectionChanged += OnSelectedMaterialsChanged;

            _selectedLengthCostItems = new SelectedLengthCostItems(this);

            _filteredMaterials = new ObservableCollection<MaterialDisplayHandle>();
            AddCustomLengthCommand = new DelegateCommand(OnAddCustomLength);
            RemoveCustomLengthCommand = new DelegateCommand(OnRemoveCustomLength);
            SelectLengthCostCommand = new DelegateCommand<object>(OnSelectLengthCostChanged);
            CopyMaterialCostsCommand = new DelegateCommand(OnCopyMaterialCosts);
            PasteMaterialCostsCommand = new DelegateCommand(OnPasteMaterialCosts);
            ResetGridCommand = new DelegateCommand(OnResetGrid);
            _canApplyChange = true;
        }

        /// <summary>
        /// Initializes this view model.
        /// <exception cref="ArgumentNullException">The <paramref name="parentViewModel.Block.InventoryCollection"/> is null.</exception>
        /// <exception cref="ArgumentNullException">The <paramref name="parentViewModel.Block.EffectiveDateHandleCollection"/> is null.</exception>
        /// <exception cref="ArgumentException">The mark-up table can not be found.</exception>
        /// </summary>
        public void Initialize(CostingViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
            
            //The UnitBaseGroup is derived from the material category using the GetUnitBaseGroup extension method that currently only applies to LengthCategories or FastenerCategories.
            UnitBaseGroup = _parentViewModel.SelectedMaterialCategory.GetUnitBaseGroup(); //SelectedMaterialCategory is not set at this time.
            _lengthCostGrid.DataContext = this;
            // NaN marks that no bulk cost or price change has been entered yet.
            _selectedLengthCostItems.CostChangeValue = float.NaN;
            _selectedLengthCostItems.PriceChangeValue = float.NaN;
        }

        public void Initialize(LengthCostGrid view)
        {
            // Initializing with the same view again is a no-op, so materials are not reloaded
            // twice.
            if (view == _view) { return; }
            _view = view;
            LoadMaterials();
            _view.RestoreCustomizationControlsByMaterialCategory();
        }

        #endregion

        #region Command event handlers
        private void OnSelectedMaterialsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Clear raises Reset. Ignoring it avoids a LoadCosts on an empty selection when the
            // selection is replaced programmatically.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                //do nothing
            }
            else
            {
                // Costs are reloaded before auto-select so that the selection applies to the new
                // rows.
                LoadCosts();
                AutoSelectAllStockLengths();
            }
        }

        private void OnSelectLengthCostChanged(object parameter)
        {
            if (parameter is IList items)
            {
                // Only LengthCostItem entries of the grid's selection are kept. A non-list
                // parameter leaves the selection unchanged, but the enabled states are still
                // refreshed.
                _selectedLengthCostItems.Replace(items.OfType<LengthCostItem>());
            }
            OnPropertyChanged(nameof(IsAddCustomLengthEnabled));
            OnPropertyChanged(nameof(IsRemoveCustomLengthEnabled));
        }

        private void OnAddCustomLength()
        {
            bool differs = IsSelectedLengthCostDiffers;
            AddCustomLength addCustomLengthWindow = new AddCustomLength(this, differs);

            MaterialManagementUIHelpers.SetParentWinHnd(addCustomLengthWindow, IntPtr.Zero);

            addCustomLengthWindow.ShowDialog();
        }

        /// <summary>
        /// Creates custom lengths for all selected materials.
        /// </summary>
        /// <param name="usage">The usage to add custom lengths.</param>
        /// <param name="lengths">Lengths to add.</param>
        public void CreateCustomLengths(StockLengthUsageTypes usage, IEnumerable<float> lengths)
        {
            if (lengths == null)
            {
                throw new ArgumentNullException("lengths");
            }

            // The usage must contain the Regular flag, the TurboWeb flag or both. Other flags
            // alone are rejected.
            if (!usage.HasFlag(StockLengthUsageTypes.Regular) && !usage.HasFlag(StockLengthUsageTypes.Turboweb))
            {
                throw new ArgumentOutOfRangeException("usage", "At a minimum, usage must include at least one of Usage.Regular or Usage.TurboWeb.");
            }

            //Save current length cost so reselection works.
            LengthCostItem savedLengthCostItem = _selectedLengthCostItems.GetFirstLengthCostItem();

            //DevExpress grid control ignores the selection of new items that don't match the selected item(s) with respect to the grid's sort order.
            //Need to use the first already selected item for the cost, price, unit base type, etc. in case this is a new custom length.
            foreach (LengthMaterialItem selectedLengthMaterial in SelectedLengthMaterials)
            {
                float cost;
                float price;
                CostingUnitBaseType unitBaseType;
                bool isUsedForCosting;
                bool isStocked;
                ProductCostHandle productCost = selectedLengthMaterial.ProductCost;

                // When the selected lengths disagree, each material takes its values from its own
                // over length cost. When they agree, every material gets the values of the saved
                // item.
                if (IsSelectedLengthCostDiffers)
                {
                    // Use the over length cost if multiple differing costs are selected.
                    LengthCostHandle overLengthCost = productCost.LengthCostCollection.FirstOrDefault(static lc => lc.IsOverLength);

                    cost = overLengthCost.Cost;
                    price = overLengthCost.Price;
                    unitBaseType = overLengthCost.UnitBaseType;
                    isUsedForCosting = overLengthCost.IsUsedForCosting;
                    isStocked = overLengthCost.IsStocked;
                }
                else
                {
                    cost = savedLengthCostItem.CostInternal;
                    price = savedLengthCostItem.PriceInternal;
                    unitBaseType = savedLengthCostItem.UnitBase.Type;
                    isUsedForCosting = savedLengthCostItem.IsUsedForCosting.Value;
                    isStocked = savedLengthCostItem.IsStocked.Value;
                }

                foreach (float length in lengths)
                {
                    //A length cost for the selected material, length, and usage may already exist.
                    //So only add costs that don't already exists... otherwise, duplicate lengths would be created with the same length, usage, and material.
                    if (!productCost.LengthCostCollection.Any(lc => lc.StockLength == length && lc.Usage == usage))
                    {
                        productCost.LengthCostCollection.AddCost(new LengthCostHandle(length, usage, unitBaseType, cost, price, isUsedForCosting, isStocked, true));
                    }
                }
            }

            _parentViewModel.HasChanges = true;
            LoadCosts();
            // The previous length is reselected in the rebuilt list. This is null if it is gone.
            SelectedLengthCostItem = _lengthCostItems.FirstOrDefault(lc => lc.StockLength == savedLengthCostItem.StockLength && lc.Usage == savedLengthCostItem.Usage);
        }

        private void OnRemoveCustomLength()
        {
            int materialSelectedCount = SelectedLengthMaterials.Count();
            // Confirmation is asked only when more than one material is affected. Cancel aborts
            // before anything is deleted.
            if (materialSelectedCount > 1 && MessageBoxEx.ShowInformationMessage(string.Format(Resource.MaterialCosts_RemovingCostsForMultipleMaterialsWarning, _selectedLengthCostItems.TotalLengthCostCount, materialSelectedCount)) == MessageBoxEx.ResultValue.Cancel)
            {
                return;
            }

            _selectedLengthCostItems.DeleteSelected();
            _parentViewModel.HasChanges = true;
            LoadCosts();
        }

        /// <summary>
        /// Copies all length costs for the selected material items to the clipboard.
        /// </summary>
        private void OnCopyMaterialCosts()
        {
            // The copy is keyed by material id. ToDictionary throws if two selected materials
            // share an id.
            Dictionary<Guid, ClipboardProductCostItem> lookup = SelectedLengthMaterials.Select(static item => new ClipboardProductCostItem(item.ProductCost)).ToDictionary(static item => item.Id);
            Clipboard.SetData(GetClipboardFormatString(), lookup);
        }

        /// <summary>
        /// Updated the cost for all products matching those in the clipboard.
        /// </summary>
        private void OnPasteMaterialCosts()
        {
            // The format string embeds the material category id and the current process id. Data
            // copied from another category or another running process is therefore not visible
            // here, and the paste does nothing.
            if (Clipboard.GetData(GetClipboardFormatString()) is Dictionary<Guid, ClipboardProductCostItem> pasteInfoLookup)
            {
                // Paste runs over every loaded material, not only the selected or filtered ones.
                // Any material whose MaterialID is a key in the clipboard dictionary is
                // overwritten.
                foreach (LengthMaterialItem item in _allMaterials.Select(static item => item.Tag as LengthMaterialItem).Where(static item => item != null))
                {
                    ProductCostHandle productCost = item.ProductCost;
                    if (pasteInfoLookup.TryGetValue(productCost.MaterialID, out ClipboardProductCostItem clipboardData))
                    {
                        productCost.UnitBaseType = clipboardData.UnitBaseType;
                        productCost.Cost = clipboardData.Cost;
                        productCost.Price = clipboardData.Price;
                        productCost.IsStocked = clipboardData.IsStocked;
                        productCost.IsUsedForCosting = clipboardData.IsUsedForCosting;

                        // Every existing length is reset first, so lengths absent from the
                        // clipboard end up with zero cost and price and are neither stocked nor
                        // used for costing. They are kept rather than removed.
                        foreach (LengthCostHandle cost in productCost.LengthCostCollection)
                        {   //clear the lengths
                            cost.UnitBaseType = productCost.UnitBaseType;
                            cost.Cost = 0.0f;
                            cost.Price = 0.0f;
                            cost.IsStocked = false;
                            cost.IsUsedForCosting = false;
                        }

                        foreach (ClipboardLengthCostItem newLengthItem in clipboardData.LengthCosts)
                        {
                            // Lengths are matched on exact float equality of StockLength together
                            // with Usage. A clipboard length with no match is added as a new
                            // custom length.
                            LengthCostHandle existingCost = productCost.LengthCostCollection.FirstOrDefault(lenCost => (lenCost.StockLength == newLengthItem.StockLength) && (lenCost.Usage == newLengthItem.Usage));
                            if (existingCost == null)
                            {
                                existingCost = new LengthCostHandle(newLengthItem.StockLength, newLengthItem.Usage, newLengthItem.UnitBaseType, newLengthItem.Cost, newLengthItem.Price, newLengthItem.IsUsedForCosting, newLengthItem.IsStocked, true);
                                productCost.LengthCostCollection.Add(existingCost);
                            }
                            else
                            {
                                existingCost.UnitBaseType = newLengthItem.UnitBaseType;
                                existingCost.Cost = newLengthItem.Cost;
                                existingCost.Price = newLengthItem.Price;
                                existingCost.IsStocked = newLengthItem.IsStocked;
                                existingCost.IsUsedForCosting = newLengthItem.IsUsedForCosting;
                            }
                        }
                    }
                }

                // The grid items wrap the handles, so they are rebuilt after the model changes
                // before the selection is restored.
                _parentViewModel.HasChanges = true;
                LoadCosts();
                AutoSelectAllStockLengths();
            }
        }

        /// <summary>
        /// Handles the context menu opening event.
        /// </summary>
        public void OnContextMenuOpening()
        {
            //Note: Had to handle this here since the change event wouldn't fire from XAML to notify the QualifiedMaterial grid that it needed to re-evaluate the CanPasteMaterialCosts property.
            OnPropertyChanged(nameof(CanPasteMaterialCosts));
        }

        /// <summary>
        /// Handles the ResetGrid Command event. Resets the Grid to show all columns.
        /// </summary>
        private void OnResetGrid()
        {
            DxGridHelper.ResetAllGridColumnsToVisible(_view.lb_Lumbers);
        }
        #endregion

        #region Helpers
        private void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FilterLengthMaterials();
        }

        private void FilterLengthMaterials()
        {
            // Selection is remembered by material id, not by reference, so it survives
            // _allMaterials being rebuilt with new handle objects.
            HashSet<Guid> lastSelectedIds = new HashSet<Guid>(_selectedMaterials.Select(static i => i.Material.Id));

            // The handler is detached while the selection is rebuilt item by item. Otherwise each
            // Add would trigger LoadCosts and auto-select.
            _selectedMaterials.CollectionChanged -= OnSelectedMaterialsChanged;
            List<MaterialDisplayHandle> filtered = _allMaterials;
            // With no materials there is nothing to filter or sort. The lists are emptied, the
            // handler is reattached, and the empty cost list is loaded before returning.
            if (!filtered.Any())
            {
                _filteredMaterials = new ObservableCollection<MaterialDisplayHandle>(filtered);
                OnPropertyChanged(nameof(FilteredMaterials));
                OnPropertyChanged(nameof(IsCycleToNextMaterial));
                _selectedMaterials.Clear();

                if (_allMaterials.Any())
                {
                    _selectedMaterials.Add(_allMaterials.First());
                }

                _selectedMaterials.CollectionChanged += OnSelectedMaterialsChanged;
                LoadCosts();
                return;
            }

            // The first consider group is treated as the unfiltered entry, so only other groups
            // narrow the list.
            if (_parentViewModel.SelectedConsiderGroup != null && _parentViewModel.SelectedConsiderGroup != _parentViewModel.ConsiderGroups[0])
            {
                filtered = _parentViewModel.SelectedConsiderGroup.Filter(filtered).ToList();
            }

            // Order is assigned after the category sort but before the cost-assigned filter. Items
            // keep the same Order values whichever cost-assigned filter is active, e.g. 1, 2, 5
            // when items 3 and 4 are filtered out.
            filtered.Sort((a, b) => SelectedMaterialCategory.Compare(a.Material, b.Material));

            // Assign a permanent ordering based on this sort.
            int materialOrder = 1;
            foreach (MaterialDisplayHandle item in filtered)
            {
                item.Order = materialOrder++;
            }

            filtered = _parentViewModel.SelectedCostAssignedFilter.Filter(filtered).ToList();
            _filteredMaterials = new ObservableCollection<MaterialDisplayHandle>(filtered);
            // The flag stops any LoadCosts reached through property change notifications while the
            // lists are inconsistent. It is cleared before the single explicit LoadCosts below.
            _suspendLoadCosts = true;
            OnPropertyChanged(nameof(FilteredMaterials));
            OnPropertyChanged(nameof(IsCycleToNextMaterial));
            _selectedMaterials.Clear();
            foreach (MaterialDisplayHandle item in _filteredMaterials)
            {
                if (lastSelectedIds.Contains(item.Material.Id))
                {
                    _selectedMaterials.Add(item);
                }
            }

            // When none of the previously selected materials passed the filter, the first filtered
            // material is selected so the cost grid is not left empty.
            if (!_selectedMaterials.Any() && _filteredMaterials.Any())
            {
                _selectedMaterials.Add(filtered.First());
            }

            // The field is set directly, skipping the setter's equality check, and the change is
            // always notified.
            _activeMaterial = _selectedMaterials.FirstOrDefault();
            OnPropertyChanged(nameof(ActiveMaterial));

            _selectedMaterials.CollectionChanged += OnSelectedMaterialsChanged;
            _suspendLoadCosts = false;
            LoadCosts();
            _view.ValidateSelectedMaterialRow();

            AutoSelectAllStockLengths();
        }

        public void LoadMaterials()
        {
            // Nothing loads until a view is attached through Initialize, because columns and
            // selection live on the view.
            if (_view == null)
            {
                return;
            }

            MaterialCategoryHandle category = _parentViewModel.SelectedMaterialCategory;

            _selectedMaterials.Clear();

            _allMaterials.Clear();

            PropertyTypeCollection propertyTypes = _parentViewModel.Data.PropertyTypeCollection;

            // Remove the current material data columns from the collection while skipping the first left column(s) which have specified header text defined in the resource file
            // since they are common to all material categories.
            IList<GridColumn> columns = _view.GridColumns;
            // Columns are walked backwards so RemoveAt does not shift the indexes still to be
            // visited. Index 0 up to _numberOfColumnsToKeepOnLeft - 1 is never touched.
            for (int i = columns.Count - 1; i >= _numberOfColumnsToKeepOnLeft; i--)
            {
                // Columns without a Tag value are kept.
                if (columns[i].Tag == null) continue;
                columns.RemoveAt(i);
            }

            // Insert new material data column(s).
            if (category != null)
            {
                // Untagged columns left after the fixed left columns are counted so that new
                // property columns go in front of them. For example, with 4 columns and 1 kept on
                // the left, 3 stay on the right and each insert goes at Count - 3.
                int alwaysWantedColumns = columns.Count - _numberOfColumnsToKeepOnLeft;
                foreach (MaterialPropertyType propertyType in category.GetDisplayPropertyTypes(propertyTypes))
                {
                    GridColumn newColumn = UnboundGridColumnBuilder.Create(propertyType);
                    int idx = columns.Count - alwaysWantedColumns;
                    columns.Insert(idx, newColumn);
                }

                // VisibleIndex is renumbered to match the collection order, so the inserted
                // columns show where they were placed.
                for (int c = 0; c < columns.Count; c++)
                {
                    columns[c].VisibleIndex = c;
                }

            }


            _allMaterials = BuildMaterialList();
            FilterLengthMaterials();
        }

        public void ReloadMaterials()
        {
            if (_view == null)
            {
                return;
            }

            _allMaterials = BuildMaterialList();
            FilterLengthMaterials();
        }

        public List<MaterialDisplayHandle> BuildMaterialList()
        {
            MaterialCategoryHandle category = _parentViewModel.SelectedMaterialCategory;
            CostCategoryHandle costCategory = _parentViewModel.SelectedCostCategory;
            EffectiveDateHandle effectiveDate = _parentViewModel.SelectedEffectiveDate;
            // A non stock-length category, or a missing cost category or effective date, yields an
            // empty list. The caller then takes the empty path in FilterLengthMaterials.
            if (category == null || !category.IsStockLength || costCategory == null || effectiveDate == null)
            {
                return new List<MaterialDisplayHandle>();
            }

            MaterialCategoryInventoryHandle inventory = _parentViewModel.Block.InventoryCollection[category.Id];
            MaterialCategoryProductCosts productCosts = effectiveDate.ProductCostCollection[category.Id];

            // Find all in-use products.
            Dictionary<Guid, ProductCostHandle> inUseLookup = new Dictionary<Guid, ProductCostHandle>();
            foreach (ProductCostHandle productCost in productCosts)
            {
                // Only products marked in use in the inventory are kept. Costs of other products
                // stay in the collection but are not listed.
                if (inventory[productCost.MaterialID])
                {
                    inUseLookup.Add(productCost.MaterialID, productCost);
                }
            }

            // Add a default product cost for a in-use products that don't already have one.
            // Add the product cost to the lumber items.
            List<MaterialDisplayHandle> materials = new List<MaterialDisplayHandle>();
            foreach (MaterialHandle material in from m in category.LicensedMaterials where inventory[m.Id] select m)
            {
                if (!inUseLookup.TryGetValue(material.Id, out ProductCostHandle productCost))
                {
                    // A licensed, in-use material without a cost gets a default cost, which is
                    // added to the effective date's collection. Building the list therefore
                    // changes the model.
                    productCost = new ProductCostHandle(category.Id, material.Id, CostingMethod.StockLength, this.SelectedMaterialCategory.UnitBaseType);
                    productCosts.Add(productCost);
                }

                materials.Add(LengthMaterialItem.Create(_parentViewModel.Data, category, material, productCost));
            }

            materials.Sort();

            return materials;
        }

        /// <summary>
        /// Updates the filtered materials using the current costing filter.
        /// </summary>
        public void UpdateFilteredMaterials()
        {
            FilterLengthMaterials();
        }

        /// <summary>
        /// Updates the cost items associated to the selected materials.
        /// </summary>
        internal void LoadCosts()
        {
            if (_suspendLoadCosts)
            {
                return;
            }

            if (!_selectedMaterials.Any())
            {
                LengthCostItems = new ObservableCollection<LengthCostItem>();
                return;
            }

            MaterialCategoryHandle category = SelectedMaterialCategory;
            List<LengthCostItem> items = UniqueStockLengthBuilder.CreateItems(SelectedLengthMaterials.Select(m => m.ProductCost), category, ParentViewModel.SelectedCostAssignedFilter).ToList();
            // The order is by stock length ascending, then by the Usage enum value for equal
            // lengths, e.g. 12 Regular before 12 TurboWeb if Regular has the lower value.
            items.Sort((a, b) => a.StockLength < b.StockLength ? -1 : a.StockLength > b.StockLength ? 1 : (int)a.Usage - (int)b.Usage);

            // Each rebuilt item is subscribed once here. The IsAllInStock and IsAllInUse setters
            // rely on this when they detach and reattach.
            items.ForEach(
                item =>
                item.PropertyChanged += _selectedLengthCostItems.OnLengthItemPropertyChanged
            );
            // The setter also recomputes the in-stock and in-use aggregates for the new items.
            LengthCostItems = new ObservableCollection<LengthCostItem>(items);
        }

        private void AutoSelectAllStockLengths()
        {
            if (MaterialsGeneralSettings.Instance.AutoSelectStockLengthsInMaterialCostingScreen)
            {
                _view.SelectAllLengthCosts();
            }
        }

        internal void OnIsUsedForCostingChanged()
        {
            _parentViewModel.HasChanges = true;
            // The aggregate is false for an empty list. It is null if any item is itself null or
            // differs from the first, and otherwise it is the shared value.
            _isAllInUse = _lengthCostItems.Count == 0 ? false : _lengthCostItems[0].IsUsedForCosting;

            if (_isAllInUse.HasValue)
            {
                for (int i = 1; i < _lengthCostItems.Count; i++)
                {
                    if (_lengthCostItems[i].IsUsedForCosting.HasValue)
                    {
                        if (_lengthCostItems[i].IsUsedForCosting == _isAllInUse)
                        {
                            continue;
                        }
                    }

                    _isAllInUse = null;
                    break;
                }
            }

            OnPropertyChanged(nameof(IsAllInUse));
        }

        internal void OnIsStockedChanged()
        {
            _parentViewModel.HasChanges = true;
            // This is the same aggregation as for in-use. Any null item or any disagreement makes
            // the in-stock aggregate null.
            _isAllInStock = _lengthCostItems.Count == 0 ? false : _lengthCostItems[0].IsStocked;

            if (_isAllInStock.HasValue)
            {
                for (int i = 1; i < _lengthCostItems.Count; i++)
                {
                    if (_lengthCostItems[i].IsStocked.HasValue)
                    {
                        if (_lengthCostItems[i].IsStocked == _isAllInStock)
                        {
                            continue;
                        }
                    }

                    _isAllInStock = null;
                    break;
                }
            }

            OnPropertyChanged(nameof(IsAllInStock));
        }

        private void SetAllStockCostingStates()
        {
            // Both aggregates are recomputed without setting HasChanges, because loading items is
            // not a user edit.
            _isAllInStock = _lengthCostItems.Count == 0 ? false : _lengthCostItems[0].IsStocked;
            _isAllInUse = _lengthCostItems.Count == 0 ? false : _lengthCostItems[0].IsUsedForCosting;

            if (_isAllInStock.HasValue)
            {
                for (int i = 1; i < _lengthCostItems.Count; i++)
                {
                    if (_lengthCostItems[i].IsStocked.HasValue)
                    {
                        if (_lengthCostItems[i].IsStocked == _isAllInStock)
                        {
                            continue;
                        }
                    }

                    _isAllInStock = null;
                    break;
                }
            }

            OnPropertyChanged(nameof(IsAllInStock));

            if (_isAllInUse.HasValue)
            {
                for (int i = 1; i < _lengthCostItems.Count; i++)
                {
                    if (_lengthCostItems[i].IsUsedForCosting.HasValue)
                    {
                        if (_lengthCostItems[i].IsUsedForCosting == _isAllInUse)
                        {
                            continue;
                        }
                    }

                    _isAllInUse = null;
                    break;
                }
            }

            OnPropertyChanged(nameof(IsAllInUse));
        }

        public void SelectMaterials(HashSet<Guid> lookup)
        {
            _selectedMaterials.CollectionChanged -= OnSelectedMaterialsChanged;
            _selectedMaterials.Clear();
            // Selection is made from all materials, not only filtered ones, so ids hidden by the
            // filter can still be selected.
            foreach (MaterialDisplayHandle item in _allMaterials)
            {
                if (lookup.Contains(item.Material.Id))
                {
                    _selectedMaterials.Add(item);
                }
            }

            _selectedMaterials.CollectionChanged += OnSelectedMaterialsChanged;
            LoadCosts();
            AutoSelectAllStockLengths();
        }

        private string GetClipboardFormatString()
        {
            // Changing this format also changes which clipboard data CanPasteMaterialCosts and
            // paste recognise, because copy, paste and the check all use this one string.
            return string.Format(Resource.ClipboardFormatName_SelectedMaterialCosts, SelectedMaterialCategory.Id, Process.GetCurrentProcess().Id);
        }


        public void PersistCustomizationControlsByMaterialCategory()
        {
            if (_view == null) { return; }
            _view.PersistCustomizationControlsByMaterialCategory();
        }

        public void RestoreCustomizationControlsByMaterialCategory()
        {
            if (_view == null) { return; }
            _view.RestoreCustomizationControlsByMaterialCategory();
        }
        #endregion

        /// <summary>
        /// Validates cost values when there could be change because more than one cost is selected.
        /// </summary>
        /// <param name="value">Input value to be validated.  Always refers to the one being edited.</param>
        /// <param name="rule">defines the validation rule params and messages</param>
        /// <returns>False if validation fails, else True.</returns>
        public bool DoLocalValidate(object value, Foundation.UI.Validation.Rules.RuleBase rule)
        {
            if (rule is LocalValidationRule && value is float)
            {
                // Only float values checked by a LocalValidationRule on a LengthCostItem row are
                // validated. Anything else passes.
                LengthCostItem costItem = rule.DataItem as LengthCostItem;
                if (costItem == null)
                {
                    return true;
                }
                return costItem.IsValidCost((float)value);
            }
            return true;
        }
    }
}
