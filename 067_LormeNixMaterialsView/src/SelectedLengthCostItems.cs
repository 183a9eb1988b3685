#region Using Directives
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;

using Microsoft.Win32;

using Prism.Commands;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.UI.Controls;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Converters;
using LormeNix.Materials.Security;
using LormeNix.Utilities.Configuration;
#endregion

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Contains data for the cost of a length, price based on cost change value, length flags and unitbase details for the items available in the list.
	/// </summary>
	public sealed class SelectedLengthCostItems : HandleBase, IEnumerable<LengthCostItem>
	{
		#region Data

		private List<LengthCostItem> _lengthCostItems;
		private readonly LengthCostViewModel _parentViewModel;

		private bool? _isCycleToNextMaterial;
		private UnitBaseGroup _unitBaseGroup;
		private UnitBaseHandle[] _unitBaseList;
		private UnitBaseHandle _selectedUnitBase;

		private ChangeCostingAction _selectedChangeCostingAction;
		private float _costChangeValue;
		private float _priceChangeValue;

		private bool _isPriceBasedOnCost;
		private bool _canApplyChange;

		private bool? _isUsedForCosting;
		private bool? _isStocked;
		private bool? _isPrecut;
		private bool? _isRegular;
		private bool? _isTurboweb;
		#endregion

		#region  Property Accessors

		/// <summary> Returns count of how many lengths are selected. </summary>
		public int Count
		{
			get { return _lengthCostItems.Count; }
		}

		/// <summary> Returns count of how many length costs are selected. </summary>
		public int TotalLengthCostCount
		{
			get { return _lengthCostItems.Sum(item => item.LengthCostCount); }
		}

		//It will return FirstLengthCost(has FirstLength and its Cost) from list of selectedLengths.
		/// <summary> Returns the first selected length cost item. </summary>
		public LengthCostItem GetFirstLengthCostItem()
		{
			return _lengthCostItems.FirstOrDefault();
		}

		/// <summary> Returns view model. </summary>
		public LengthCostViewModel Parent
		{
			get { return _parentViewModel; }
		}

		/// <summary> Specifies selected material category column. </summary>
		public MaterialCategoryHandle SelectedMaterialCategory
		{
			get { return _parentViewModel.SelectedMaterialCategory; }
		}

		/// <summary> Specifies whether cost is cycled to next materials. </summary>
		public bool? IsCycleToNextMaterial
		{
			get
			{
				return _isCycleToNextMaterial;
			}
			set
			{
				// The value is also pushed to the parent view model so it is kept when the
				// selection changes.
				if (value == _isCycleToNextMaterial)
					return;

				_isCycleToNextMaterial = value;
				_parentViewModel.IsCycleToNextMaterial = _isCycleToNextMaterial;
				OnPropertyChanged("IsCycleToNextMaterial");
			}
		}

		/// <summary> unitbase group </summary>
		public UnitBaseGroup UnitBaseGroup
		{
			get
			{
				return _unitBaseGroup;
			}
			set
			{
				if (!(ReferenceEquals(value, _unitBaseGroup)))
				{
					_unitBaseGroup = value;
					OnPropertyChanged("UnitBaseGroup");

					// UnitBaseHandle.None is always the first entry, so "no unit base" can be
					// chosen for any group.
					var newUnitBaseList = new List<UnitBaseHandle>();
                    newUnitBaseList.Add(UnitBaseHandle.None);
					if (!ReferenceEquals(_unitBaseGroup, UnitBaseGroup.None))
						newUnitBaseList.AddRange(_unitBaseGroup.UnitBaseList);
					UnitBaseList = newUnitBaseList;

                    // A new group invalidates the old choice, so the selection is reset to None.
                    _selectedUnitBase = UnitBaseHandle.None;
                    OnPropertyChanged("SelectedUnitBase");                    
				}
			}
		}

		/// <summary> How many uses for unitbase one cost has. </summary>
		public IEnumerable<UnitBaseHandle> UnitBaseList
		{
			get { return _unitBaseList; }

			set
			{
				if (value != _unitBaseList)
				{
					// The list is copied into an array, so later changes to the caller's sequence
					// are not seen.
					_unitBaseList = value.ToArray();
					OnPropertyChanged("UnitBaseList");
				}
			}
		}

		/// <summary>Indicates if we are selected item from combo control of unbit </summary>
		public UnitBaseHandle SelectedUnitBase
		{
			get { return _selectedUnitBase; }

			set
			{
				if (!(ReferenceEquals(value, _selectedUnitBase)))
				{
					_selectedUnitBase = value;
					OnPropertyChanged("SelectedUnitBase");
				}
			}
		}

		/// <summary> It will give costing actions available for the costs. </summary>
		public IEnumerable<ChangeCostingAction> ChangeCostingActions
		{
			get { return ChangeCostingAction.Actions; }
		}

		/// <summary> An object reference to a ChangeCostingAction. </summary>
		public ChangeCostingAction SelectedChangeCostingAction
		{
			get
			{ 
				return _selectedChangeCostingAction; 
			}

			set
			{
				if (ReferenceEquals(value, _selectedChangeCostingAction))
					return;
				
				_selectedChangeCostingAction = value;
				OnPropertyChanged("SelectedChangeCostingAction");
				OnPropertyChanged("IsPriceBasedOnEnabled");
				OnPropertyChanged("CostFormatPair");
				OnPropertyChanged("PriceFormatPair");
			}
		}

		/// <summary> Cost change value. </summary>
		public float CostChangeValue
		{
			get 
			{ 
				return _costChangeValue; 
			}

			set
			{
				if (value == _costChangeValue)
					return;
				
				_costChangeValue = value;
				OnPropertyChanged("CostChangeValue");
				OnPropertyChanged("CostFormatPair");
			}
		}

		//For 'Cost' Textbox. Format and value are used to set the format of Cost.
		/// <summary> Cost value with format (prefix and decimal). </summary>
		public MaterialCostPriceConverter.CostOrPriceFormatPair CostFormatPair
		{
			get
			{
				// SelectedChangeCostingAction must be non-null here; the constructor sets it to
				// Replace before any binding reads it.
				return new MaterialCostPriceConverter.CostOrPriceFormatPair(CostChangeValue, SelectedChangeCostingAction.ValueFormat);
			}

			set
			{
				CostChangeValue = value.CostOrPrice;
			}
		}

		/// <summary> Sets new Price change value for ChangeCostingAction. ChangeCostingAction immpacts set up of Price. </summary>
		public float PriceChangeValue
		{
			get 
			{ 
				return _priceChangeValue; 
			}

			set
			{
				if (value == _priceChangeValue)
					return;
				
				_priceChangeValue = value;
				OnPropertyChanged("PriceChangeValue");
				OnPropertyChanged("PriceFormatPair");
				// NaN price disables the "price based on cost" option, so it is raised here too.
				OnPropertyChanged("IsPriceBasedOnEnabled");
			}
		}

		//For 'Price' Textbox. Format and value are used to set the format of Price.
		/// <summary> Price value with format (prefix and decimal). </summary>
		public MaterialCostPriceConverter.CostOrPriceFormatPair PriceFormatPair
		{
			get
			{
				return new MaterialCostPriceConverter.CostOrPriceFormatPair(PriceChangeValue, SelectedChangeCostingAction.ValueFormat);
			}

			set
			{
				PriceChangeValue = value.CostOrPrice;
			}
		}

		/// <summary> If Price is based on the cost of length, it is true. </summary>
		public bool IsPriceBasedOnEnabled
		{
			get
			{
				// Enabled only when a price has been entered and the chosen action allows a
				// cost-based price.
				return !float.IsNaN(_priceChangeValue) && _selectedChangeCostingAction.PriceBasedOnEnabled;
			}
		}

		/// <summary> If Price is based on the cost of length, it is true. </summary>
		public bool IsPriceBasedOnCost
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

		/// <summary> for Apply Change button. </summary>
		public bool CanApplyChange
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

		/// <summary> Specifies if lengths are used for costing. </summary>
		public bool? IsUsedForCosting
		{
			get { return _isUsedForCosting;}
			set
			{
				if (value == _isUsedForCosting)
					return;

				_isUsedForCosting = value;
				OnPropertyChanged("IsUsedForCosting");
				// A null value (mixed state) only updates the display and is never pushed to the
				// items.
				if (_isUsedForCosting.HasValue)
				{
					foreach (var item in _lengthCostItems)
					{
						// The handler is detached while writing each item so the item's change
						// event does not feed back into this setter.
						item.PropertyChanged -= OnLengthItemPropertyChanged;
						item.IsUsedForCosting = _isUsedForCosting.Value;
						item.PropertyChanged += OnLengthItemPropertyChanged;
					}

					// HasChanges is set even when the items already held this value.
					_parentViewModel.OnIsUsedForCostingChanged();
					_parentViewModel.ParentViewModel.HasChanges = true;
				}
			}
		}

		/// <summary> Specifies if lengths are stocked or cut to order. </summary>
		public bool? IsStocked
		{
			get { return _isStocked; }
			set
			{
				if (value == _isStocked)
					return;

				_isStocked = value;
				OnPropertyChanged("IsStocked");
				if (_isStocked.HasValue)
				{
					foreach (var item in _lengthCostItems)
					{
						item.PropertyChanged -= OnLengthItemPropertyChanged;
						item.IsStocked = _isStocked.Value;
						item.PropertyChanged += OnLengthItemPropertyChanged;
					}
					_parentViewModel.OnIsStockedChanged();
					_parentViewModel.ParentViewModel.HasChanges = true;
				}
			}
		}

		/// <summary> Specifies if lengths are precut. </summary>
		public bool? IsPrecut
		{
			get { return _isPrecut; }
			set
			{
				// Unlike the costing and stocked flags, precut, regular and turboweb do not set
				// HasChanges on the parent.
				if (value == _isPrecut)
					return;
				
				_isPrecut = value;
				OnPropertyChanged("IsPrecut");
				if (_isPrecut.HasValue)
				{
					_lengthCostItems.ForEach(item =>
											 {
												 item.IsPrecut = _isPrecut.Value;
											 });
				}
			}
		}

		/// <summary> Specifies if lengths are regular. </summary>
		public bool? IsRegular
		{
			get { return _isRegular; }
			set
			{
				if (value == _isRegular)
					return;

				// At least one of Regular and Turboweb must stay true; clearing Regular while
				// Turboweb is not true is refused with an error and the value is left unchanged.
				if (value == null || value == false)
				{
					if (_isTurboweb == null || _isTurboweb == false)
					{
						MessageBoxEx.ShowErrorMessage(Resource.UMSError_CustomLength_Usage);
						return;
					}
				}

				_isRegular = value;
				OnPropertyChanged("IsRegular");
				if (_isRegular.HasValue)
				{
					_lengthCostItems.ForEach(item =>
											 {
												 item.IsRegular = _isRegular.Value;
											 });
				}
			}
		}

		/// <summary> Specifies if lengths are turboweb. </summary>
		public bool? IsTurboweb
		{
			get { return _isTurboweb; }
			set
			{
				if (value == _isTurboweb)
					return;

				// Mirror of the IsRegular rule: Turboweb can only be cleared while Regular is
				// true.
				if (value == null || value == false)
				{
					if (_isRegular == null || _isRegular == false)
					{
						MessageBoxEx.ShowErrorMessage(Resource.UMSError_CustomLength_Usage);
						return;
					}
				}

				_isTurboweb = value;
				OnPropertyChanged("IsTurboweb");
				if (_isTurboweb.HasValue)
				{
					_lengthCostItems.ForEach(item =>
											 {
												 item.IsTurboweb = _isTurboweb.Value;
											 });
				}
			}
		}

		/// <summary> Occurs if any critical properties(for UI control) for set of costs differs. </summary>
		internal bool IsDiffers
		{
			get 
			{
				// Anything other than exactly one selected length counts as differing, including
				// an empty selection.
				if (_lengthCostItems.Count != 1)
					return true;

				var cost = _lengthCostItems.First();

				// The single item also differs when any of cost, price, unit base, stocked or
				// used-for-costing is unset.
				if (cost.CostExternal != null && cost.PriceExternal != null && cost.UnitBase != null && cost.IsStocked != null)
				{
					if (cost.IsUsedForCosting == null)
						return true;
				}
				else
				{
					return true;
				}

				return false;
			}
		}
		#endregion
		#region Commands

		public DelegateCommand ApplyChangeCommand { get; private set; }

		public DelegateCommand<object> SelectedUnitBaseChangedCommand { get; private set; }

		#endregion

		#region Construe

		/// <summary> Construct </summary>
		/// <param name="parentViewModel"> The parent view model. </param>
		public SelectedLengthCostItems(LengthCostViewModel parentViewModel)
		{
			_parentViewModel = parentViewModel;

			// The action is set first because the cost and price setters raise change notices for
			// the format pairs, which read it.
			SelectedChangeCostingAction	= ChangeCostingAction.Replace;

			// NaN means "no change entered"; it shows as an empty box and disables
			// price-based-on-cost.
			CostChangeValue				= float.NaN;
			PriceChangeValue			= float.NaN;
			IsPriceBasedOnCost			= false;

			// Clear reads _parentViewModel, so the parent must be assigned before this call.
			UnitBaseGroup = UnitBaseGroup.None;
			Clear();

			ApplyChangeCommand = new DelegateCommand(OnApplyChange);
			CanApplyChange = true;
			SelectedUnitBaseChangedCommand = new DelegateCommand<object>(OnSelectedUnitBaseChanged);
		}
		#endregion
		#region Methods

		/// <summary> Clears the selection and resets the length flags and unitbase. </summary>
		public void Clear()
		{
			// Items from the previous selection keep any handlers this class attached; the list is
			// only replaced.
			_lengthCostItems = new List<LengthCostItem>();

			// Backing fields are set directly so the Regular/Turboweb rule and the push to items
			// are skipped.
			_isPrecut = false;
			OnPropertyChanged("IsPrecut");
			_isRegular = false;
			OnPropertyChanged("IsRegular");
			_isTurboweb = false;
			OnPropertyChanged("IsTurboweb");
			_isUsedForCosting = false;
			OnPropertyChanged("IsUsedForCosting");
			_isStocked = false;
			OnPropertyChanged("IsStocked");

			_selectedUnitBase = UnitBaseHandle.None;
			OnPropertyChanged("SelectedUnitBase");

			_isCycleToNextMaterial = _parentViewModel.IsCycleToNextMaterial;
			OnPropertyChanged("IsCycleToNextMaterial");

			CanApplyChange = true;
		}

		/// <summary> Replaces existing with the passed set of length costs. </summary>
		/// <param name="lengthCostItems"> Specifies value of each length item. </param>
		public void Replace(IEnumerable<LengthCostItem> lengthCostItems)
		{
			// A null sequence is treated as an empty selection.
			_lengthCostItems = lengthCostItems == null ? new List<LengthCostItem>() : lengthCostItems.Cast<LengthCostItem>().ToList();

			// Each flag pair records whether any item had the flag false or true; seeing both
			// gives null (mixed). Example: precut on 2 of 3 items gives null; none of 3 gives
			// false.
			var firstFalse = false;
			var firstTrue = false;
			var secondFalse = false;
			var secondTrue = false;
			var thirdFalse = false;
			var thirdTrue = false;
			foreach (var item in _lengthCostItems)
			{
				if (item.IsPrecut)
				{
					firstTrue = true;
				}
				else
				{
					firstFalse = true;
				}

				if (item.IsRegular)
				{
					secondTrue = true;
				}
				else
				{
					secondFalse = true;
				}

				if (item.IsTurboweb)
				{
					thirdTrue = true;
				}
				else
				{
					thirdFalse = true;
				}
			}

			if (firstFalse && firstTrue)
			{
				_isPrecut = null;
			}
			else
			{
				_isPrecut = firstTrue;
			}

			// Fields are written directly so no message box appears and nothing is written back to
			// the items.
			OnPropertyChanged("IsPrecut");

			if (secondFalse && secondTrue)
			{
				_isRegular = null;
			}
			else
			{
				_isRegular = secondTrue;
			}

			OnPropertyChanged("IsRegular");
			if (thirdFalse && thirdTrue)
			{
				_isTurboweb = null;
			}
			else
			{
				_isTurboweb = thirdTrue;
			}

			OnPropertyChanged("IsTurboweb");

			bool? isUsedForCosting;
			bool? isStocked;
			UnitBaseHandle unitBase;
			// An empty selection shows both flags false and no unit base.
			if (_lengthCostItems.Count == 0)
			{
				isUsedForCosting = false;
				isStocked = false;
				unitBase = null;
			}
			else if (_lengthCostItems.Count == 1)
			{
				isUsedForCosting = _lengthCostItems[0].IsUsedForCosting;
				isStocked = _lengthCostItems[0].IsStocked;
				unitBase = _lengthCostItems[0].UnitBase;
			}
			else
			{
				isUsedForCosting = _lengthCostItems[0].IsUsedForCosting;
				// A null first value already means mixed, so the comparison loop is skipped.
				if (isUsedForCosting != null)
				{
					for (var i = 1; i < _lengthCostItems.Count; ++i)
					{
						if (_lengthCostItems[i].IsUsedForCosting != isUsedForCosting)
						{
							isUsedForCosting = null;
							break;
						}
					}
				}

				isStocked = _lengthCostItems[0].IsStocked;
				if (isStocked != null)
				{
					for (var i = 1; i < _lengthCostItems.Count; ++i)
					{
						if (_lengthCostItems[i].IsStocked != isStocked)
						{
							isStocked = null;
							break;
						}
					}
				}

				unitBase = _lengthCostItems[0].UnitBase;
				// Unit bases are compared by reference, so equal but separate handles count as
				// different and give null.
				if (unitBase != null)
				{
					for (var i = 1; i < _lengthCostItems.Count; i++)
					{
						if (!ReferenceEquals(_lengthCostItems[i].UnitBase, unitBase))
						{
							unitBase = null;
							break;
						}
					}
				}
			}

			_isUsedForCosting = isUsedForCosting;
			OnPropertyChanged("IsUsedForCosting");

			_isStocked = isStocked;
			OnPropertyChanged("IsStocked");

			_selectedUnitBase = unitBase;
			OnPropertyChanged("SelectedUnitBase");

			_isCycleToNextMaterial = _parentViewModel.IsCycleToNextMaterial;
			OnPropertyChanged("IsCycleToNextMaterial");
			
			CanApplyChange = true;
		}

		/// <summary> Deletes selected lengths. </summary>
		public void DeleteSelected()
		{
			foreach (var cost in _lengthCostItems)
			{
				// Random-length and over-length items are never deleted; they are skipped silently
				// and then deselected by Clear.
				if (!cost.IsRandomLength && !cost.IsOverLength)
					cost.Delete();
			}

			Clear();
		}

		/// <summary> Length cost item may change whether it used for costing or it is stocked, change that in Selected length cost items as well. </summary>
		public void OnLengthItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var lengthItem = sender as LengthCostItem;
			// Every loaded item keeps this handler; only an item of the current selection is mirrored.
			if (lengthItem != null && _lengthCostItems.Contains(lengthItem))
			{
				// Only these two properties are mirrored; other item changes are ignored.
				if (e.PropertyName == "IsUsedForCosting")
				{
					// Setting the property also pushes the value to every other selected item, so
					// changing one item changes the whole selection.
					IsUsedForCosting = lengthItem.IsUsedForCosting;
				}
				else if (e.PropertyName == "IsStocked")
				{
					IsStocked = lengthItem.IsStocked;
				}
			}
		}
		#endregion Public methods

		#region Command Handlers

		/// <summary> Apply changes. </summary>
		private void OnApplyChange()
		{
			// Cost is applied before price so cost-based pricing uses the new costs.
			if (SingleCostSelection.IsValidChange(_costChangeValue, _selectedChangeCostingAction))
			{
				_lengthCostItems.ForEach(item =>
				                         {
				                         	item.ChangeCost(_selectedChangeCostingAction, _costChangeValue);
				                         });
				_parentViewModel.ParentViewModel.HasChanges = true;
			}

			// Price uses the same action as cost; each change is skipped on its own when its value
			// is not a valid change.
			if (SingleCostSelection.IsValidChange(_priceChangeValue, _selectedChangeCostingAction))
			{
				// Chooses between a price derived from each item's cost and a direct price change.
				if (_isPriceBasedOnCost)
				{
					_lengthCostItems.ForEach(item =>
					                         {
					                         	item.ChangePriceBasedOnCost(_selectedChangeCostingAction, _priceChangeValue);
					                         });
				}
				else
				{
					_lengthCostItems.ForEach(item =>
					                         {
					                         	item.ChangePrice(_selectedChangeCostingAction, _priceChangeValue);
					                         });
				}
				_parentViewModel.ParentViewModel.HasChanges = true;
			}
		}

		/// <summary> Indicates the UI control . </summary>
		/// <param name="param"> Indicates the selected unitbase. </param>
		private void OnSelectedUnitBaseChanged(object param)
		{
			// A param that is not a UnitBaseHandle becomes null, which is not None, so it is
			// passed to SetUnitBase on every item.
			var selectedUnitBase = param as UnitBaseHandle;
			var unitBaseList = Enumerable.Empty<string>();
            if (!ReferenceEquals(selectedUnitBase, UnitBaseHandle.None))
            {
                foreach (var cost in _lengthCostItems)
                {
                    // SetUnitBase returns the names of lengths it could not change; Union collects
                    // them without duplicates across items.
                    var randomRefLengths = cost.SetUnitBase(selectedUnitBase);
                    unitBaseList = unitBaseList.Union(randomRefLengths);
                }
            }

			// When any item refused the unit base, the user is warned and the shown unit base is
			// worked out again from the items.
			if (unitBaseList.Any())
			{
				var itemList = unitBaseList.Select(name => new ItemValue(name)).ToList();
				var messageBox = new ItemsListMessageBox
				                 {
				                 	ViewModel = new ItemsListMessageBoxViewModel(new ListCollectionView(itemList),
				                 	                                             Resource.MaterialCostPiece_Random_Overlength,
				                 	                                             LormeNix.Infrastructure.Resources.Resource.MessageBox_Warning,
				                 	                                             System.Windows.Visibility.Hidden)
				                 };

				MaterialManagementUIHelpers.SetParentWinHnd(messageBox);
				messageBox.ShowDialog();

				selectedUnitBase = null;

				var costItem = _lengthCostItems.FirstOrDefault();
				if (costItem != null)
				{
					var firstItemUnitBase = costItem.UnitBase;
					// All of the cost items have same unitbase.  Otherwise, no unitbase is set
					var isMatch = _lengthCostItems.Select(item => item.UnitBase).All(unit => unit == firstItemUnitBase);
					selectedUnitBase = isMatch ? firstItemUnitBase : null;
				}
			}

			// Notifies only on an actual change, so the bound combo box is not refreshed without
			// need.
			if (!ReferenceEquals(selectedUnitBase, _selectedUnitBase))
			{
				_selectedUnitBase = selectedUnitBase;
				OnPropertyChanged("SelectedUnitBase");
			}
		}
		#endregion Command Handlers

		#region IEnumerable<LengthCostItem> Members

		///<summary>
		///Returns an enumerator that iterates through the collection.
		///</summary>
		///<returns>
		///A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
		///</returns>
		///<filterpriority>1</filterpriority>
		public IEnumerator<LengthCostItem> GetEnumerator()
		{
			return _lengthCostItems.GetEnumerator();
		}

		///<summary>
		///Returns an enumerator that iterates through a collection.
		///</summary>
		///<returns>
		///An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
		///</returns>
		///<filterpriority>2</filterpriority>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _lengthCostItems.GetEnumerator();
		}

		#endregion
	}
}
