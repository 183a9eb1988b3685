/*
 * Backs the cost grid for one material category, with data taken from a parent CostingViewModel.
 * Initialize(CostingViewModel) must run first, since nearly every member reads the parent;
 * Initialize(SingleCostGrid) then stores the view and triggers the first load. LoadMaterials
 * rebuilds the category-specific grid columns and calls BuildCostList, which turns the parent's
 * selected category, cost category and effective date into cost items. FilterProductCosts narrows
 * those items into FilteredProductCosts for the grid and restores the selection. The shared
 * SingleCostSelection receives every item's PropertyChanged, and the tri-state IsAllInStock and
 * IsAllInUse flags summarise the filtered rows.
 */
using DevExpress.Xpf.Grid;
using Prism.Commands;
using Unity;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace LormeNix.Materials.View
{
    public sealed class SingleCostViewModel : EmptyViewModel, ICostViewModel, IViewModel, IViewAware<SingleCostGrid>, ILocalValidatable
    {
        #region Events

        public DelegateCommand CopyMaterialCostsCommand { get; private set; }
        public DelegateCommand PasteMaterialCostsCommand { get; private set; }
        public DelegateCommand ResetGridCommand { get; private set; }

        #endregion

        #region Fields

        /// <summary>
        /// Columns with an index below this count are never removed by LoadMaterials, and generated
        /// property columns are inserted after them.
        /// </summary>
        private readonly int _numberOfColumnsToKeepOnLeft = 6;

        /// <summary>
        /// Set by Initialize(SingleCostGrid); it can differ from _singleCostGrid, which comes from
        /// the constructor. LoadMaterials, ReloadMaterials and the selection and customization
        /// calls only act once this field is set.
        /// </summary>
        private SingleCostGrid _view;
        private List<MaterialCostItem> _materialCosts;
        /// <summary>
        /// Receives this instance as DataContext and is what the View property returns.
        /// </summary>
        private SingleCostGrid _singleCostGrid;

        #endregion

        #region Constructors

        public SingleCostViewModel(MMSController controller, IUnityContainer container, SingleCostGrid view)
        {
            if (MMSController.DataHandle == null)
            {
                throw new ArgumentNullException("controller.DataHandle");
            }

            _singleCostGrid = view;

            _materialCosts = new List<MaterialCostItem>();
            _singleCostSelection = new SingleCostSelection(this);

            this.CopyMaterialCostsCommand = new DelegateCommand(this.OnCopyMaterialCosts);
            this.PasteMaterialCostsCommand = new DelegateCommand(this.OnPasteMaterialCosts);
            this.ResetGridCommand = new DelegateCommand(this.OnResetGrid);
            _canApplyChange = true;
        }
        #endregion

        #region Properties

        private CostingViewModel _parentViewModel;
        public CostingViewModel ParentViewModel
        {
            get { return _parentViewModel; }
        }

        public SingleCostGrid View
        {
            get { return _singleCostGrid; }
        }

        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get => _parentViewModel.SelectedMaterialCategory;
            // The setter never stores the value; the category is always read back from the parent.
            // A stock-length category clears the selection and all rows instead of loading
            // materials.
            set
            {
                base.OnPropertyChanged(nameof(SelectedMaterialCategory));
                base.OnPropertyChanged(nameof(ChangeCostVisibility));

                if (value.IsStockLength)
                {
                    _singleCostSelection.Clear();
                    _filteredProductCosts = new List<MaterialCostItem>();
                    _materialCosts = new List<MaterialCostItem>();
                    OnPropertyChanged(nameof(FilteredProductCosts));
                    SetAllStockCostingStates();
                    return;
                }

                this.UnitBaseGroup = this.SelectedMaterialCategory.GetUnitBaseGroup();
                this.LoadMaterials();
            }
        }

        private List<MaterialCostItem> _filteredProductCosts;
        public List<MaterialCostItem> FilteredProductCosts
        {
            get { return _filteredProductCosts; }
        }

        private SingleCostSelection _singleCostSelection;
        public SingleCostSelection SingleCostSelection
        {
            get { return _singleCostSelection; }
        }

        public bool CanPasteMaterialCosts
        {
            get { return Clipboard.ContainsData(this.GetClipboardFormatString()); }
        }

        public UnitBaseGroup UnitBaseGroup
        {
            get => _singleCostSelection.UnitBaseGroup;
            set => _singleCostSelection.UnitBaseGroup = value;
        }

        public IList<Guid> Qualifiers
        {
            get
            {
                return MMSController.DataHandle.Qualifiers;
            }
        }

        private bool? _isAllInStock;
        public bool? IsAllInStock
        {
            get { return _isAllInStock; }
            set
            {
                if (value == _isAllInStock)
                {
                    return;
                }

                // A null value toggles the current state, for example true becomes false. Null
                // while already null is caught by the equality check above, so .Value below is not
                // reached with null.
                _isAllInStock = value == null ? !_isAllInStock : value;
                base.OnPropertyChanged(nameof(IsAllInStock));

                // Pushes the new flag onto every filtered row through the selection, not only onto
                // the selected rows.
                _singleCostSelection.SetIsStockedFlag(_isAllInStock.Value, _filteredProductCosts);
            }
        }

        private bool? _isAllInUse;
        public bool? IsAllInUse
        {
            get { return _isAllInUse; }
            set
            {
                if (value == _isAllInUse)
                {
                    return;
                }

                // Same toggle rule as IsAllInStock: null flips a non-null current state.
                _isAllInUse = value == null ? !_isAllInUse : value;
                OnPropertyChanged(nameof(IsAllInUse));

                _singleCostSelection.SetIsUsedForCostingFlag(_isAllInUse.Value, _filteredProductCosts);
            }
        }

        private bool _canApplyChange;
        public bool CanApplyChange
        {
            get { return _canApplyChange; }
            set
            {
                if (value == _canApplyChange)
                    return;
                _canApplyChange = value;
                base.OnPropertyChanged(nameof(CanApplyChange));
            }
        }

        public Visibility ChangeCostVisibility
        {
            // Flat-shaped categories hide the change-cost controls; every other shape shows them.
            get => this.SelectedMaterialCategory.ShapeItem.Shape == ShapeType.Flat ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Precondition for the rest of the class, which dereferences _parentViewModel without null
        /// checks. NaN marks the change values as not entered.
        /// </summary>
        public void Initialize(CostingViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel ?? throw new ArgumentNullException(nameof(parentViewModel));
            this.UnitBaseGroup = _parentViewModel.SelectedMaterialCategory.GetUnitBaseGroup();
            _singleCostGrid.DataContext = this;
            _singleCostSelection.CostChangeValue = float.NaN;
            _singleCostSelection.PriceChangeValue = float.NaN;
        }

        /// <summary>
        /// Repeated calls with the same view are ignored, so materials are not reloaded twice.
        /// _view has to be assigned before LoadMaterials, which returns early while it is null.
        /// </summary>
        public void Initialize(SingleCostGrid view)
        {
            if (view == _view)
            {
                return;
            }

            _view = view ?? throw new ArgumentNullException(nameof(view));
            LoadMaterials();
            _materialCosts.Sort();
            _view.RestoreCustomizationControlsByMaterialCategory();
            base.OnPropertyChanged(nameof(SelectedMaterialCategory));
            base.OnPropertyChanged(nameof(ChangeCostVisibility));
        }

        #endregion

        #region Event Handlers

        private void OnCopyMaterialCosts()
        {
            // Only the selected rows are copied, keyed by cost info id. ToDictionary throws if two
            // selected rows share an id.
            Dictionary<Guid, ClipboardProductCostItem> products = _singleCostSelection.Items.Select(item => new ClipboardProductCostItem((SingleCostInfo)item.CostInfo)).ToDictionary(item => item.Id);
            // The data is stored under a format name built from the category id and process id, so
            // a paste can only find it by building the same name.
            Clipboard.SetData(this.GetClipboardFormatString(), products);
        }

        private void OnPasteMaterialCosts()
        {
            Dictionary<Guid, ClipboardProductCostItem> products = Clipboard.GetData(this.GetClipboardFormatString()) as Dictionary<Guid, ClipboardProductCostItem>;
            if (products == null)
            {
                return;
            }

            // Slotted categories pass true into UnitBaseHandle.Get, so the pasted unit base type
            // is resolved for the slotted case.
            bool isSlottedCategory = this.SelectedMaterialCategory.ShapeItem.Shape == ShapeType.Slotted;

            // All loaded rows are matched, not only the filtered ones. Rows whose id is absent
            // from the clipboard stay unchanged.
            foreach (MaterialCostItem materialCostItem in _materialCosts)
            {
                ClipboardProductCostItem productCostItem;
                if (products.TryGetValue(((SingleCostInfo)materialCostItem.CostInfo).Id, out productCostItem))
                {
                    // Unregister PropertyChanged then register after assignment as we don't want to dirty the
                    // model if the pasted values have changed.
                    ((INotifyPropertyChanged)materialCostItem.CostInfo).PropertyChanged -= this._singleCostSelection.OnMaterialItemPropertyChanged;

                    materialCostItem.UnitBase = UnitBaseHandle.Get(productCostItem.UnitBaseType, isSlottedCategory);
                    materialCostItem.Cost = productCostItem.Cost;
                    materialCostItem.Price = productCostItem.Price;
                    materialCostItem.IsStocked = productCostItem.IsStocked;
                    materialCostItem.IsUsedForCosting = productCostItem.IsUsedForCosting;

                    ((INotifyPropertyChanged)materialCostItem.CostInfo).PropertyChanged += this._singleCostSelection.OnMaterialItemPropertyChanged;
                }
            }

            ((ValidatableViewModel)this.ParentViewModel).HasChanges = true;
            // Filtering runs again because pasted costs can move rows in or out of the
            // cost-assigned filter.
            this.FilterProductCosts();
        }

        public void OnContextMenuOpening()
        {
            // Raised on each menu opening so the paste entry re-checks the clipboard.
            OnPropertyChanged(nameof(CanPasteMaterialCosts));
        }

        #region SingleCostSelection methods

        public void SetSelectedMaterials(IEnumerable<MaterialCostItem> items)
        {
            _singleCostSelection.Replace(items);
        }

        #endregion

        #region Grid Methods

        private void OnResetGrid()
        {
            DxGridHelper.ResetAllGridColumnsToVisible(_view._materialCostGridControl);
        }

        #endregion

        /// <summary>
        /// Any filter change on the parent triggers a full re-filter of the loaded rows.
        /// </summary>
        private void OnFilterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FilterProductCosts();
        }

        private void FilterProductCosts()
        {
            // This starts as the same list object as _materialCosts. Without a consider-group
            // filter, the sort below reorders _materialCosts itself.
            List<MaterialCostItem> productCosts = _materialCosts;

            if (!productCosts.Any())
            {
                _filteredProductCosts = new List<MaterialCostItem>();
                OnPropertyChanged(nameof(FilteredProductCosts));
                SetAllStockCostingStates();
                return;
            }

            // The first consider group is compared by reference and treated as no filter.
            if ((_parentViewModel.SelectedConsiderGroup != null) &&
                !ReferenceEquals(this._parentViewModel.SelectedConsiderGroup, this._parentViewModel.ConsiderGroups[0]))
            {
                productCosts = this._parentViewModel.SelectedConsiderGroup.Filter(productCosts).ToList();
            }

            // filter and sort materials
            productCosts.Sort((a, b) => this.SelectedMaterialCategory.Compare(a.Material, b.Material));

            // Yes keeps rows with a non-zero cost and No keeps rows whose cost is exactly 0. Any
            // other value keeps every row.
            if (this._parentViewModel.SelectedCostAssignedFilter == CostAssignedFilter.Yes)
            {
                productCosts = productCosts.Where(item => item.Cost != 0.0f).ToList();
            }
            else if (this._parentViewModel.SelectedCostAssignedFilter == CostAssignedFilter.No)
            {
                productCosts = productCosts.Where(item => item.Cost == 0.0f).ToList();
            }

            _filteredProductCosts = new List<MaterialCostItem>(productCosts);

            // recreate selection if we need to after filtering.
            List<MaterialCostItem> selectedProducts = _singleCostSelection.Items.ToList();
            OnPropertyChanged(nameof(FilteredProductCosts));

            if (selectedProducts.Count > 0)
            {
                System.Collections.Generic.HashSet<Guid> lookup = new System.Collections.Generic.HashSet<Guid>(selectedProducts.Select(i => i.Material.Id));
                SelectMaterials(lookup);
            }

            SetAllStockCostingStates();
        }

        /// <summary>
        /// Sets each flag to true or false when all filtered rows agree and to null when they
        /// differ; an empty list gives false. For example, IsStocked values [true, true, false]
        /// give null. The backing fields are written directly, so the setters' push onto the items
        /// does not run.
        /// </summary>
        private void SetAllStockCostingStates()
        {
            bool? stocked;
            bool? usedForCosting;

            if (_filteredProductCosts.Count == 0)
            {
                stocked = false;
                usedForCosting = false;
            }
            else
            {
                stocked = _filteredProductCosts[0].IsStocked;
                usedForCosting = _filteredProductCosts[0].IsUsedForCosting;

                for (int i = 1; i < _filteredProductCosts.Count; i++)
                {
                    if (_filteredProductCosts[i].IsStocked != stocked.Value)
                    {
                        stocked = null;
                        break;
                    }
                }

                for (int i = 1; i < _filteredProductCosts.Count; i++)
                {
                    if (_filteredProductCosts[i].IsUsedForCosting != usedForCosting.Value)
                    {
                        usedForCosting = null;
                        break;
                    }
                }
            }

            _isAllInStock = stocked;
            OnPropertyChanged(nameof(IsAllInStock));
            _isAllInUse = usedForCosting;
            OnPropertyChanged(nameof(IsAllInUse));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Does nothing until a view is set. When a category is selected, it rebuilds the
        /// category-specific columns, then rebuilds and re-filters the rows.
        /// </summary>
        public void LoadMaterials()
        {
            if (_view == null)
            {
                return;
            }

            MaterialCategoryHandle materialCategory = this._parentViewModel.SelectedMaterialCategory;
            _singleCostSelection.Clear();
            _materialCosts.Clear();

            PropertyTypeCollection propertyTypeCollection = this._parentViewModel.Data.PropertyTypeCollection;

            IList<GridColumn> columns = _view.GridColumns;
            // Iterates backwards so RemoveAt does not shift indexes still to be visited. Only
            // tagged columns right of the kept block are removed.
            for (int i = columns.Count - 1; i >= this._numberOfColumnsToKeepOnLeft; i--)
            {
                if (columns[i].Tag != null)
                {
                    columns.RemoveAt(i);
                }
            }

            if (materialCategory != null)
            {
                // Counts the untagged columns left after the kept block, so new columns are
                // inserted before them.
                int numberOfEmptyColumns = columns.Count - _numberOfColumnsToKeepOnLeft;

                foreach (MaterialPropertyType type in materialCategory.GetDisplayPropertyTypes(propertyTypeCollection))
                {
                    GridColumn column = UnboundGridColumnBuilder.Create(type);
                    // Each insert lands just before the trailing untagged columns, after earlier
                    // inserts, so property order is kept. With 8 columns and 2 trailing, the first
                    // goes to index 6 (count 9) and the next to 7.
                    int columnIndex = columns.Count - numberOfEmptyColumns;
                    columns.Insert(columnIndex, column);
                }

                // Visible order is reset to match list position after the inserts.
                for (int i = 0; i < columns.Count; i++)
                {
                    columns[i].VisibleIndex = i;
                }
            }

            _materialCosts = BuildCostList();
            FilterProductCosts();
        }

        /// <summary>
        /// Rebuilds the rows with the current filters but leaves the columns and the selection
        /// untouched.
        /// </summary>
        public void ReloadMaterials()
        {
            if (_view == null)
            {
                return;
            }

            _materialCosts = BuildCostList();
            FilterProductCosts();
        }

        /// <summary>
        /// Builds a row for each licensed material in the category's inventory, each followed by
        /// rows for its aggregate products that are in the aggregate inventory. Every row gets its
        /// own SingleCostInfo.
        /// </summary>
        public List<MaterialCostItem> BuildCostList()
        {
            MaterialCategoryHandle selectedMaterialCategory = _parentViewModel.SelectedMaterialCategory;
            CostCategoryHandle costCategory = _parentViewModel.SelectedCostCategory;
            EffectiveDateHandle effectiveDate = _parentViewModel.SelectedEffectiveDate;

            // Without a material category, a cost category or an effective date there is nothing to
            // cost, so an empty list is returned.
            if (selectedMaterialCategory == null || selectedMaterialCategory.IsStockLength || costCategory == null || effectiveDate == null)
            {
                return new List<MaterialCostItem>();
            }

            // Indexing here assumes both inventories exist in the block's collection.
            MaterialCategoryInventoryHandle materialInventory = _parentViewModel.Block.InventoryCollection[selectedMaterialCategory.Id];
            MaterialCategoryInventoryHandle aggregateInventory = _parentViewModel.Block.InventoryCollection[AggregateProduct.TypeId];

            // Using temp lookup to shorten find time of filtered item
            MaterialCategoryProductCosts materialProductCosts = effectiveDate.ProductCostCollection[selectedMaterialCategory.Id];
            Dictionary<Guid, ProductCostHandle> materialCostLookup = new Dictionary<Guid, ProductCostHandle>();
            // Only handles whose material is in inventory go into the lookup. Dictionary.Add
            // throws if two handles share a material id.
            foreach (ProductCostHandle productHandle in materialProductCosts)
            {
                if (materialInventory[productHandle.MaterialID])
                {
                    materialCostLookup.Add(productHandle.MaterialID, productHandle);
                }
            }

            MaterialCategoryProductCosts aggregateProductCosts = effectiveDate.ProductCostCollection[AggregateProduct.TypeId];
            Dictionary<Guid, ProductCostHandle> aggregateCostLookup = new Dictionary<Guid, ProductCostHandle>();
            foreach (ProductCostHandle productHandle in aggregateProductCosts)
            {
                if (aggregateInventory[productHandle.MaterialID])
                {
                    aggregateCostLookup.Add(productHandle.MaterialID, productHandle);
                }
            }

            List<MaterialCostItem> costList = new List<MaterialCostItem>();

            foreach (MaterialHandle material in selectedMaterialCategory.LicensedMaterials
                .Where(m => materialInventory[m.Id]))
            {
                ProductCostHandle productCostHandle;
                // A missing cost is created with the Normal method and the category's unit base
                // and added to the effective date's collection, so building the list also adds
                // entries to the model.
                if (!materialCostLookup.TryGetValue(material.Id, out productCostHandle))
                {
                    productCostHandle = new ProductCostHandle(selectedMaterialCategory.Id, material.Id,
                        CostingMethod.Normal, selectedMaterialCategory.UnitBaseType);
                    materialProductCosts.Add(productCostHandle);
                }

                SingleCostInfo info = new SingleCostInfo(selectedMaterialCategory, material, productCostHandle);
                MaterialCostItem materialCostItem = selectedMaterialCategory.CreateCost(material, _parentViewModel.Data, info, string.Empty);

                costList.Add(materialCostItem);

                foreach (AggregateProductHandle aggregateProduct in selectedMaterialCategory.AggregateProductCollection
                    .Where(a => a.MaterialId == material.Id && aggregateInventory[a.Id]))
                {
                    ProductCostHandle aggProductCostHandle;
                    // Missing aggregate costs are created the same way but with the Aggregate
                    // method, under AggregateProduct.TypeId.
                    if (!aggregateCostLookup.TryGetValue(aggregateProduct.Id, out aggProductCostHandle))
                    {
                        aggProductCostHandle = new ProductCostHandle(AggregateProduct.TypeId, aggregateProduct.Id,
                          CostingMethod.Aggregate, selectedMaterialCategory.UnitBaseType);

                        aggregateProductCosts.Add(aggProductCostHandle);
                    }

                    costList.Add(materialCostItem.MakeAggregate(aggregateProduct, new SingleCostInfo(aggregateProduct.Id, aggregateProduct.Name, aggregateProduct.Quantity, selectedMaterialCategory, material, aggProductCostHandle), string.Empty));
                }
            }

            // Sorting uses the category's material comparison, the same order FilterProductCosts
            // applies.
            costList.Sort((a, b) => selectedMaterialCategory.Compare(a.Material, b.Material));
            foreach (MaterialCostItem item in costList)
            {
                ((INotifyPropertyChanged)item.CostInfo).PropertyChanged += _singleCostSelection.OnMaterialItemPropertyChanged;
            }

            return costList;
        }
        #endregion

        #region Interface Methods

        /// <summary>
        /// Recomputes only the in-use flag, using the same agree, mixed or empty rule as
        /// SetAllStockCostingStates and without pushing values onto rows.
        /// </summary>
        internal void UpdateIsAllInUse()
        {
            bool? usedForCosting;

            if (_filteredProductCosts.Count == 0)
            {
                usedForCosting = false;
            }
            else
            {
                usedForCosting = _filteredProductCosts[0].IsUsedForCosting;

                for (int i = 1; i < _filteredProductCosts.Count; i++)
                {
                    if (_filteredProductCosts[i].IsUsedForCosting != usedForCosting.Value)
                    {
                        usedForCosting = null;
                        break;
                    }
                }
            }

            _isAllInUse = usedForCosting;
            OnPropertyChanged(nameof(IsAllInUse));
        }

        /// <summary>
        /// The stocked counterpart of UpdateIsAllInUse, using the same rule.
        /// </summary>
        internal void UpdateIsAllInStock()
        {
            bool? stocked;

            if (_filteredProductCosts.Count == 0)
            {
                stocked = false;
            }
            else
            {
                stocked = _filteredProductCosts[0].IsStocked;

                for (int i = 1; i < _filteredProductCosts.Count; i++)
                {
                    if (_filteredProductCosts[i].IsStocked != stocked.Value)
                    {
                        stocked = null;
                        break;
                    }
                }
            }

            _isAllInStock = stocked;
            OnPropertyChanged(nameof(IsAllInStock));
        }

        public void UpdateFilteredMaterials()
        {
            FilterProductCosts();
        }

        public void SelectMaterials(System.Collections.Generic.HashSet<Guid> lookup)
        {
            // Without a view the request is silently dropped.
            this._view?.SelectMaterials(lookup);
        }

        private string GetClipboardFormatString()
        {
            // The category id and the current process id are passed into the resource format, and
            // copy, paste and CanPasteMaterialCosts all use this method.
            int processId = System.Diagnostics.Process.GetCurrentProcess().Id;
            Guid materialCategoryId = this.SelectedMaterialCategory.Id;

            return String.Format(MaterialManagement.Resources.Resource.ClipboardFormatName_SelectedMaterialCosts, materialCategoryId, processId);
        }

        public void PersistCustomizationControlsByMaterialCategory()
        {
            this._view?.PersistCustomizationControlsByMaterialCategory();
        }
        public void RestoreCustomizationControlsByMaterialCategory()
        {
            this._view?.RestoreCustomizationControlsByMaterialCategory();
        }

        /// <summary>
        /// Only float values under a LocalValidationRule whose data item is a MaterialCostItem are
        /// checked. Every other case passes.
        /// </summary>
        public bool DoLocalValidate(object value, RuleBase rule)
        {
            if (rule is LocalValidationRule && value is float)
            {
                MaterialCostItem item = rule.DataItem as MaterialCostItem;
                if (item == null)
                {
                    return true;
                }

                float cost = (float)value;
                // The entered value is converted to the item's internal unit first, so the bound
                // applies after conversion. The value fails when its absolute value is at or above
                // 9.999999E+09.
                return Math.Abs(item.UnitBase.ConvertToInternalUnit(cost)) < 9.999999E+09f;
            }

            return true;
        }
        #endregion
    }
}
