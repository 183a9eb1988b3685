/*
 * Holds the editing state for a group of selected material cost items and applies bulk edits to
 * all of them at once: unit base, the used-for-costing and stocked flags, and cost or price
 * changes made with a chosen action. Replace loads a new selection and sums up each flag and the
 * unit base as one value, or null when the items differ. Writing a flag pushes it to every item
 * and then tells the parent view model. Changes raised by the items come back through
 * OnMaterialItemPropertyChanged, which can act on the selection that was current before the last
 * Replace. OnApplyChange runs the entered cost and price changes, each only when IsValidChange
 * accepts its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Prism.Commands;
using LormeNix.Materials.View.Converters;
using LormeNix.Materials.ModelAccess;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Materials.View
{
    public class SingleCostSelection : HandleBase
    {
        #region Fields
        /// <summary>
        /// Current selection; created empty by Clear and rebuilt as a new list by Replace, so every
        /// other member expects it to be non-null once construction ends.
        /// </summary>
        private List<MaterialCostItem> _materialCostItems;
        /// <summary>
        /// Selection that was current before the last Replace; set to null by Clear and after one
        /// item change has been handled, so it is used at most once.
        /// </summary>
        private List<MaterialCostItem> _previousList;
        private SingleCostViewModel _parentViewModel;
        private UnitBaseGroup _unitBaseGroup;
        private UnitBaseHandle[] _unitBaseList;
        private UnitBaseHandle _selectedUnitBase;
        private ChangeCostingAction _selectedChangeCostingAction;
        /// <summary>
        /// NaN means no change value has been entered; see IsValidChange.
        /// </summary>
        private Single _costChangeValue;
        private Single _priceChangeValue;
        private Boolean _isPriceBasedOnCost;
        private Boolean _canApplyChange;
        /// <summary>
        /// Null means the selected items do not all agree on the flag.
        /// </summary>
        private Boolean? _isUsedForCosting;
        private Boolean? _isStocked;
        #endregion


        #region Properties
        public IEnumerable<MaterialCostItem> Items
        {
            get { return _materialCostItems; }
        }

        public SingleCostViewModel Parent
        {
            get { return _parentViewModel; }
        }

        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get { return _parentViewModel.SelectedMaterialCategory; }
        }

        public UnitBaseGroup UnitBaseGroup
        {
            get { return _unitBaseGroup; }
            // The selection is reset by writing the backing field, so no unit base is pushed to
            // the items when the group changes.
            set
            {
                if (value == _unitBaseGroup)
                    return;

                _unitBaseGroup = value;
                OnPropertyChanged("UnitBaseGroup");

                // The list always starts with the None entry, so a group of three unit bases gives
                // a list of four.
                List<UnitBaseHandle> unitBaseList = new List<UnitBaseHandle>();
                unitBaseList.Add(UnitBaseHandle.None);
                if (_unitBaseGroup != UnitBaseGroup.None)
                    unitBaseList.AddRange(_unitBaseGroup.UnitBaseList);

                // ensure assignment so we go through update handling and below call to selectedunitbase is correct
                UnitBaseList = unitBaseList;

                _selectedUnitBase = UnitBaseHandle.None;
                OnPropertyChanged("SelectedUnitBase");
            }
        }

        public IEnumerable<UnitBaseHandle> UnitBaseList
        {
            get
            {
                return _unitBaseList;
            }
            set
            {
                // This is a reference comparison, so the list built by the UnitBaseGroup setter
                // always passes it; ToArray stores a copy, not the caller's list.
                if (value == _unitBaseList)
                    return;

                _unitBaseList = value.ToArray();
                OnPropertyChanged("UnitBaseList");
            }
        }

        public UnitBaseHandle SelectedUnitBase
        {
            get { return _selectedUnitBase; }
            set
            {
                if (value == _selectedUnitBase)
                    return;

                _selectedUnitBase = value;
                OnPropertyChanged("SelectedUnitBase");

                // Choosing None leaves each item's own unit base as it was; any other choice
                // overwrites it on every selected item.
                if (_selectedUnitBase != UnitBaseHandle.None)
                {
                    _materialCostItems.ForEach(item => item.UnitBase = _selectedUnitBase);
                }
            }
        }

        public IEnumerable<ChangeCostingAction> ChangeCostingActions
        {
            get 
            {
                return ChangeCostingAction.Actions;
            }
        }

        public ChangeCostingAction SelectedChangeCostingAction
        {
            get
            {
                return _selectedChangeCostingAction;
            }
            set
            {
                if (value == _selectedChangeCostingAction)
                    return;

                _selectedChangeCostingAction = value;
                // The format pairs and IsPriceBasedOnEnabled are computed from the action, so
                // their bindings must be told to refresh as well.
                OnPropertyChanged("SelectedChangeCostingAction");

                OnPropertyChanged("IsPriceBasedOnEnabled");
                OnPropertyChanged("CostFormatPair");
                OnPropertyChanged("PriceFormatPair");
            }
        }

        public Single CostChangeValue
        {
            get { return _costChangeValue; }
            set
            {
                if (value == _costChangeValue)
                    return;

                _costChangeValue = value;
                OnPropertyChanged("CostChangeValue");
                OnPropertyChanged("CostFormatPair");
                UpdateApplyStatus();
            }
        }

        public MaterialCostPriceConverter.CostOrPriceFormatPair CostFormatPair
        {
            // This reads SelectedChangeCostingAction.ValueFormat, so the action must be set before
            // the first change notification for this property; the constructor sets it first for
            // that reason.
            get { return new MaterialCostPriceConverter.CostOrPriceFormatPair(CostChangeValue, SelectedChangeCostingAction.ValueFormat); }
            set { CostChangeValue = value.CostOrPrice; }
        }

        public Single PriceChangeValue
        {
            get { return _priceChangeValue; }
            set
            {
                if (value == _priceChangeValue)
                    return;

                _priceChangeValue = value;
                OnPropertyChanged("PriceChangeValue");
                OnPropertyChanged("PriceFormatPair");

                // IsPriceBasedOnEnabled turns false while the price value is NaN, so it depends on
                // this value too.
                OnPropertyChanged("IsPriceBasedOnEnabled");
                UpdateApplyStatus();
            }
        }

        public MaterialCostPriceConverter.CostOrPriceFormatPair PriceFormatPair
        {
            get { return new MaterialCostPriceConverter.CostOrPriceFormatPair(PriceChangeValue, SelectedChangeCostingAction.ValueFormat); }
            set { PriceChangeValue = value.CostOrPrice; }
        }

        /// <summary>
        /// True only when a price value has been entered and the current action allows basing the
        /// price on cost.
        /// </summary>
        public Boolean IsPriceBasedOnEnabled
        {
            get { return !Single.IsNaN(_priceChangeValue) && _selectedChangeCostingAction.PriceBasedOnEnabled; }
        }

        public Boolean IsPriceBasedOnCost
        {
            get
            {
                return _isPriceBasedOnCost;
            }
            set
            {
                if (value == _isPriceBasedOnCost)
                    return;

                _isPriceBasedOnCost = value;
                OnPropertyChanged("IsPriceBasedOnCost");
            }
        }

        public Boolean CanApplyChange
        {
            get
            {
                return _canApplyChange;
            }
            private set
            {
                if (value == _canApplyChange)
                    return;

                _canApplyChange = value;
                OnPropertyChanged("CanApplyChange");
            }
        }

        public Boolean IsChangePricingEnabled
        {
            // Returns true as soon as one item is not a composite configured as a package; an
            // empty selection, or one made only of package composites, gives false.
            get
            {
                foreach (MaterialCostItem currentItem in _materialCostItems)
                {
                    CompositeMaterialHandle compMatItem = currentItem.Material as CompositeMaterialHandle;
                    if (compMatItem == null || !compMatItem.IsConfiguredAsPackage())
                        return true;
                }

                return false;
            }
        }

        public Boolean? IsUsedForCosting
        {
            get
            {
                return _isUsedForCosting;
            }
            set
            {
                if (value == _isUsedForCosting)
                    return;

                _isUsedForCosting = value;
                OnPropertyChanged("IsUsedForCosting");

                // A null value, meaning the items differ, is only shown and is not pushed to the
                // items.
                if (_isUsedForCosting.HasValue)
                    UpdateIsUsedForCostingFlag(_isUsedForCosting.Value, _materialCostItems);
            }
        }

        public Boolean? IsStocked
        {
            get
            {
                return _isStocked;
            }
            set
            {
                if (value == _isStocked)
                    return;

                _isStocked = value;
                OnPropertyChanged(nameof(IsStocked));

                // As with IsUsedForCosting, null is not written to the items.
                if (_isStocked.HasValue)
                    UpdateIsStockedFlag(_isStocked.Value, _materialCostItems);
            }
        }

        public DelegateCommand ApplyChangeCommand { get; private set; }
        #endregion

        #region Construction/Destruction
        public SingleCostSelection(SingleCostViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
            // The action goes first because CostChangeValue and PriceChangeValue raise
            // notifications for the format pairs, whose getters read the action.
            SelectedChangeCostingAction = ChangeCostingAction.Replace;
            CostChangeValue = Single.NaN;
            PriceChangeValue = Single.NaN;
            _isPriceBasedOnCost = false;
            UnitBaseGroup = UnitBaseGroup.None;

            // Clear creates the item list, which SelectedUnitBase and the other item-wide members
            // need.
            Clear();

            ApplyChangeCommand = new DelegateCommand(OnApplyChange);
            CanApplyChange = true;
        }
        #endregion

        #region Methods
        public void Clear()
        {
            // Backing fields are written directly so that the reset values are not pushed to any
            // items.
            _materialCostItems = new List<MaterialCostItem>();
            _previousList = null;

            _isUsedForCosting = false;
            OnPropertyChanged("IsUsedForCosting");

            _isStocked = false;
            OnPropertyChanged(nameof(IsStocked));

            _selectedUnitBase = UnitBaseHandle.None;
            OnPropertyChanged("SelectedUnitBase");

            OnPropertyChanged("IsChangePricingEnabled");

            CanApplyChange = true;
        }

        public void Replace(IEnumerable<MaterialCostItem> materialCostItems)
        {
            // The old selection is kept so that OnMaterialItemPropertyChanged can still match an
            // item change raised by it.
            _previousList = _materialCostItems;
            _materialCostItems = materialCostItems.ToList();

            bool? isUsedForCosting;
            bool? isStocked;
            UnitBaseHandle selectedUnitBase;

            // An empty selection shows both flags as false and no unit base.
            if (_materialCostItems.Count == 0)
            {
                isUsedForCosting = false;
                isStocked = false;
                selectedUnitBase = null;
            }
            else if (_materialCostItems.Count == 1)
            {
                isUsedForCosting = _materialCostItems[0].IsUsedForCosting;
                isStocked = _materialCostItems[0].IsStocked;
                selectedUnitBase = _materialCostItems[0].UnitBase;
            }
            else
            {
                // A value that differs anywhere turns the summary to null; for flags true, true
                // and false the result is null, and for true, true and true it stays true.
                isUsedForCosting = _materialCostItems[0].IsUsedForCosting;
                if (isUsedForCosting.HasValue)
                {
                    for (int i = 1; i < _materialCostItems.Count; ++i)
                    {
                        // The HasValue check above makes GetValueOrDefault the first item's actual
                        // flag.
                        if (_materialCostItems[i].IsUsedForCosting != isUsedForCosting.GetValueOrDefault())
                        {
                            isUsedForCosting = null;
                            break;
                        }
                    }
                }

                isStocked = _materialCostItems[0].IsStocked;
                if (isStocked.HasValue)
                {
                    for (int i = 1; i < _materialCostItems.Count; ++i)
                    {
                        if (_materialCostItems[i].IsStocked != isStocked.GetValueOrDefault())
                        {
                            isStocked = null;
                            break;
                        }
                    }
                }

                selectedUnitBase = _materialCostItems[0].UnitBase;
                if (selectedUnitBase != null)
                {
                    for (int i = 1; i < _materialCostItems.Count; ++i)
                    {
                        // Unit bases are compared with the != operator, so items count as matching
                        // only when that operator finds them equal.
                        if (_materialCostItems[i].UnitBase != selectedUnitBase)
                        {
                            selectedUnitBase = null;
                            break;
                        }
                    }
                }
            }

            // The summary goes to the backing fields and not through the setters, so loading a
            // selection never writes values back to the items.
            _isUsedForCosting = isUsedForCosting;
            OnPropertyChanged("IsUsedForCosting");

            _isStocked = isStocked;
            OnPropertyChanged(nameof(IsStocked));

            _selectedUnitBase = selectedUnitBase;
            OnPropertyChanged("SelectedUnitBase");

            OnPropertyChanged("IsChangePricingEnabled");
        }

        private void UpdateApplyStatus()
        {
            // The change can always be applied; validity is checked later by IsValidChange in
            // OnApplyChange.
            CanApplyChange = true;
        }

        internal void SetIsUsedForCostingFlag(Boolean isUsedForCosting, IEnumerable<MaterialCostItem> items)
        {
            foreach (MaterialCostItem currentItem in items)
            {
                // The handler is detached while the flag is written, so the item's own
                // notification does not re-enter OnMaterialItemPropertyChanged for each item; it
                // is attached again afterwards.
                currentItem.PropertyChanged -= OnMaterialItemPropertyChanged;
                currentItem.IsUsedForCosting = isUsedForCosting;
                currentItem.PropertyChanged += OnMaterialItemPropertyChanged;
            }
        }
        

        private void UpdateIsUsedForCostingFlag(Boolean isUsedForCosting, IEnumerable<MaterialCostItem> items)
        {
            SetIsUsedForCostingFlag(isUsedForCosting, items);
            
            // With no items nothing is recorded; otherwise the summary field is set without the
            // setter, so the flag is not written a second time, and the parent is marked as
            // changed.
            if (items.Any())
            {
                _isUsedForCosting = isUsedForCosting;
                OnPropertyChanged("IsUsedForCosting");

                _parentViewModel.UpdateIsAllInUse();
                _parentViewModel.ParentViewModel.HasChanges = true;
            }
        }

        internal void SetIsStockedFlag(Boolean isStocked, IEnumerable<MaterialCostItem> items)
        {
            foreach (MaterialCostItem currentItem in items)
            {
                // Detached and attached again around the write for the same reason as in
                // SetIsUsedForCostingFlag.
                currentItem.PropertyChanged -= OnMaterialItemPropertyChanged;
                currentItem.IsStocked = isStocked;
                currentItem.PropertyChanged += OnMaterialItemPropertyChanged;
            }
        }

        private void UpdateIsStockedFlag(Boolean isStocked, IEnumerable<MaterialCostItem> items)
        {
            SetIsStockedFlag(isStocked, items);
            
            if (items.Any())
            {
                _isStocked = isStocked;
                OnPropertyChanged(nameof(IsStocked));

                _parentViewModel.UpdateIsAllInStock();
                _parentViewModel.ParentViewModel.HasChanges = true;
            }
        }

        /// <summary>
        /// Only senders of type SingleCostInfo are handled, matched against each item's CostInfo in
        /// the current or the previous selection; senders of other types are ignored.
        /// </summary>
        internal void OnMaterialItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            var selectedItem = sender as SingleCostInfo;
            if (selectedItem == null)
                return;

            if (!_materialCostItems.Any(i => i.CostInfo == selectedItem) && (_previousList == null || !_previousList.Any(i => i.CostInfo == selectedItem)))
                return;

            if (e.PropertyName == "IsUsedForCosting")
            {
                // When the previous selection had more than one item and holds the sender, the new
                // flag goes to that whole earlier group; otherwise it goes to the current
                // selection.
                bool fromSnapshot = _previousList != null && _previousList.Count > 1 && _previousList.Any(i => i.CostInfo == selectedItem);
                UpdateIsUsedForCostingFlag(selectedItem.IsUsedForCosting, fromSnapshot ? _previousList : _materialCostItems);
            }
            else if (e.PropertyName == nameof(IsStocked))
            {
                bool fromSnapshot = _previousList != null && _previousList.Count > 1 && _previousList.Any(i => i.CostInfo == selectedItem);
                UpdateIsStockedFlag(selectedItem.IsStocked, fromSnapshot ? _previousList : _materialCostItems);
            }

            // Cleared after any handled change, including one for another property, so later
            // changes use only the current selection.
            _previousList = null;
        }

        /// <summary>
        /// Cost and price are checked separately, so one apply can change cost, price, both or
        /// neither; HasChanges is set only for a change that was run.
        /// </summary>
        private void OnApplyChange()
        {
            if (IsValidChange(_costChangeValue, _selectedChangeCostingAction))
            {
                _materialCostItems.ForEach(item => ((SingleCostInfo)item.CostInfo).ChangeCost(_selectedChangeCostingAction, _costChangeValue));
                _parentViewModel.ParentViewModel.HasChanges = true;
            }

            if (IsValidChange(_priceChangeValue, _selectedChangeCostingAction))
            {
                // The price is based on cost only when the option is ticked and the action allows
                // it; otherwise ChangePrice is called even with the option ticked.
                if (_isPriceBasedOnCost && _selectedChangeCostingAction.PriceBasedOnEnabled)
                    _materialCostItems.ForEach(item => ((SingleCostInfo)item.CostInfo).ChangePriceBasedOnCost(_selectedChangeCostingAction, _priceChangeValue));
                else
                    _materialCostItems.ForEach(item => ((SingleCostInfo)item.CostInfo).ChangePrice(_selectedChangeCostingAction, _priceChangeValue));

                _parentViewModel.ParentViewModel.HasChanges = true;
            }
        }

        /// <summary>
        /// NaN stands for no value entered and is always rejected; for Divide the value must be at
        /// least 0.0001 in size, so 0.00005 is rejected while 0 with Replace is accepted.
        /// </summary>
        internal static Boolean IsValidChange(Single changeValue, ChangeCostingAction changeAction)
        {
            return !Single.IsNaN(changeValue) && (changeAction != ChangeCostingAction.Divide || Math.Abs(changeValue) >= 0.0001f);
        }
        #endregion
    }
}
