using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
	/// <summary>
	/// A class that represents the labor cost category condition view model.
	/// </summary>
	/// <seealso cref="ValidatableViewModel" />
	/// <seealso cref="ICleanupable" />
	public class LaborCostCategoryConditionViewModel : ValidatableViewModel, Foundation.UI.Interfaces.ICleanupable
	{
		private ListCollectionView _conditionsView;
		private LaborCostCategory _originalCloned;
		private LaborCostCategory _doubleCloned;
		private ICommand _okCommand;
		private ICommand _closeCommand;
		private ICommand _addConditionCommand;
		private ICommand _removeConditionCommand;
		private ICommand _moveUpConditionCommand;
		private ICommand _moveDownConditionCommand;
		private ListCollectionView _availableCalculationsView;
		private ListCollectionView _categoriesView;
		private ConditionBuilder _selectedCondition;
		private IList<ComponentDataType> _attributeTypes;
		private string[] _openParentheses;
		private string[] _closeParentheses;
		private ListCollectionView _categoryConditionsAttributesView;
		private ListCollectionView _conditionAllCriteriasView;
		private ListCollectionView _conditionEqualOrNotEqualCriteriasView;
		private CostProductCategoryEnum _productCategory;
		private readonly LaborCostCategoryService _laborCostCategoryService;

		/// <summary>
		/// Initializes a new instance of the <see cref="LaborCostCategoryConditionViewModel"/> class.
		/// </summary>
		/// <param name="laborCostCategoryService">The labor cost category service.</param>
		public LaborCostCategoryConditionViewModel(LaborCostCategoryService laborCostCategoryService)
		{
			_laborCostCategoryService = laborCostCategoryService;
			_closeCommand = new DelegateCommand<object>((obj) => OnRequestClose());
			_okCommand = new DelegateCommand<object>(UpdateSource);
			_addConditionCommand = new DelegateCommand<object>((obj) =>
			{
				// Conditions are added to the working copy only, so Close discards them; Ok alone
				// copies them back.
				_laborCostCategoryService.AddNewCondition(_doubleCloned);
				// The new condition is assumed to sort last by ItemOrder, so moving to the last
				// item selects it.
				ConditionsView.MoveCurrentToLast();
			});
			_removeConditionCommand = new DelegateCommand<object>(RemoveCondition);
			_moveUpConditionCommand = new DelegateCommand<object>(MoveUpCondition);
			_moveDownConditionCommand = new DelegateCommand<object>(MoveDownCondition);
		}

		/// <summary>
		/// Initializes the specified category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="parent">The parent configuration block.</param>
		public void Initialize(LaborCostCategory category, ConfigurationBlock parent)
		{
			// The category passed in is kept as the target that Ok writes back into; a null
			// category leaves every view null.
			_originalCloned = category;
			if (_originalCloned is object)
			{
				// All editing happens on this clone, so Close or cancelling the window leaves the
				// caller's category untouched.
				_doubleCloned = (_originalCloned as LormeNix.Infrastructure.Entity.BaseEntity).Clone() as LaborCostCategory;

				_conditionsView = new ListCollectionView(_doubleCloned.Conditions);
				// Display order follows ItemOrder rather than list position, which is what
				// MoveUpDown swaps.
				_conditionsView.SortDescriptions.Add(new SortDescription("ItemOrder", ListSortDirection.Ascending));


				var values = Enum.GetValues(typeof(ComponentDataType));
				_attributeTypes = new List<ComponentDataType>();
				foreach (var value in values)
				{
					// IntegerValue is left out of the attribute types the user can pick; every
					// other enum value is offered.
					if (((ComponentDataType)value) != ComponentDataType.IntegerValue)
					{
						_attributeTypes.Add((ComponentDataType)value);
					}
				}
				_productCategory = category.ProductCategory;
				_categoriesView = new ListCollectionView((System.Collections.IList)_laborCostCategoryService.GetLaborCostCategories(parent));
				// The category being edited is filtered out of its own category list.
				_categoriesView.Filter = new Predicate<object>(AvailableCategoriesFilter);
				_categoryConditionsAttributesView = new ListCollectionView((System.Collections.IList)_laborCostCategoryService.GetSortedCalculationCategoryConditionAttributes(ProductCategory));
				// This view wraps the category passed in, not the clone, so it shows the
				// calculations as they were before this dialog.
				_availableCalculationsView = new ListCollectionView(category.LaborCostCalculations);
				_openParentheses = _laborCostCategoryService.GetOpenParentheses();
				_closeParentheses = _laborCostCategoryService.GetCloseParentheses();
				InitializeCriteriasViews();
			}
		}

		#region Conditions

		private void InitializeCriteriasViews()
		{
			var eqCriterias = new List<CriteriaType>();
			eqCriterias.Add(CriteriaType.EqualTo);
			eqCriterias.Add(CriteriaType.NotEqualTo);
			// This narrower list holds only equal and not-equal, for conditions where ordering
			// comparisons do not apply.
			_conditionEqualOrNotEqualCriteriasView = new ListCollectionView(eqCriterias);
			_conditionAllCriteriasView = new ListCollectionView(Enum.GetValues(typeof(CriteriaType)));
		}

		private bool AvailableCategoriesFilter(object obj)
		{
			// Matching is by Id, because the list from the service holds different instances from
			// the one being edited.
			if ((obj as LaborCostCategory).Id == _originalCloned.Id)
			{
				return false;
			}
			return true;
		}

		private void AddPropertyChangedHandler(LormeNix.Infrastructure.Entity.BaseEntity entity, PropertyChangedEventHandler handler)
		{
			if (entity is not null)
			{
				entity.PropertyChanged += handler;
			}
		}

		private void RemovePropertyChangedHandler(LormeNix.Infrastructure.Entity.BaseEntity entity, PropertyChangedEventHandler handler)
		{
			if (entity is not null)
			{
				entity.PropertyChanged -= handler;
			}
		}

		private void SelectedConditionBuilder_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var conditionBuilder = sender as ConditionBuilder;
			if (conditionBuilder is null)
			{
				return;
			}
			// Changing the left variable clears the right value, since a value picked for the old
			// variable may not fit the new one.
			if (e.PropertyName == "VariableLeft")
			{
				conditionBuilder.VariableRight = null;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the computation types.
		/// </summary>
		/// <value>The computation types.</value>
		public IList<ComponentDataType> AttributeTypes
		{
			get
			{
				return _attributeTypes;
			}
		}

		/// <summary>
		/// Gets the conditions view.
		/// </summary>
		/// <value>The conditions view.</value>
		public ListCollectionView ConditionsView
		{
			get
			{
				return _conditionsView;
			}
		}

		/// <summary>
		/// Gets the categories view.
		/// </summary>
		/// <value>The categories view.</value>
		public ListCollectionView Categories
		{
			get
			{
				return _categoriesView;
			}
		}

		/// <summary>
		/// Gets the available calculations.
		/// </summary>
		/// <value>The available calculations.</value>
		public ListCollectionView AvailableCalculations
		{
			get
			{
				return _availableCalculationsView;
			}
		}

		/// <summary>
		/// Gets the calculation categories component attributes.
		/// </summary>
		/// <value>The calculation categories component attributes.</value>
		public ListCollectionView CategoryConditionsAttributesView
		{
			get
			{
				return _categoryConditionsAttributesView;
			}
		}

		/// <summary>
		/// Gets the open parentheses.
		/// </summary>
		/// <value>The open parentheses.</value>              
		public string[] OpenParentheses
		{
			get
			{
				return _openParentheses;
			}
		}

		/// <summary>
		/// Gets the close parentheses.
		/// </summary>
		/// <value>The close parentheses.</value>
		public string[] CloseParentheses
		{
			get
			{
				return _closeParentheses;
			}
		}

		/// <summary>
		/// Gets the criterias.
		/// </summary>
		/// <value>The criterias.</value>
		public ListCollectionView ValidCriterias
		{
			get
			{
				return _conditionAllCriteriasView;
			}
		}

		/// <summary>
		/// Gets the criterias.
		/// </summary>
		/// <value>The criterias.</value>
		public ListCollectionView EqualOrNotEqualCriterias
		{
			get
			{
				return _conditionEqualOrNotEqualCriteriasView;
			}
		}


		/// <summary>
		/// Gets the product category.
		/// </summary>
		public CostProductCategoryEnum ProductCategory
		{
			get
			{
				return _productCategory;
			}
		}

		/// <summary>
		/// Gets or sets the selected condition.
		/// </summary>
		/// <value>The selected condition.</value>
		public ConditionBuilder SelectedCondition
		{
			get
			{
				return _selectedCondition;
			}
			set
			{
				if (_selectedCondition != value)
				{
					// The handler moves with the selection, so only the selected condition is
					// watched and a replaced one stops resetting its right value.
					RemovePropertyChangedHandler(_selectedCondition, SelectedConditionBuilder_PropertyChanged);
					_selectedCondition = value;
					AddPropertyChangedHandler(_selectedCondition, SelectedConditionBuilder_PropertyChanged);
					OnPropertyChanged(nameof(SelectedCondition));
				}
			}
		}

		#endregion

		#region ICleanupable

		/// <summary>
		/// Removes the handlers.
		/// </summary>
		public void Cleanup()
		{
			// Detaches the handler from the selected condition so it does not stay subscribed
			// after the dialog closes.
			RemovePropertyChangedHandler(_selectedCondition, SelectedConditionBuilder_PropertyChanged);
		}

		#endregion Actions

		#region Actions

		private void UpdateSource(object param)
		{
			// Check Model Validator
			Validator.Validate();

			// Nothing is copied back while any validation error remains, and the dialog stays
			// open.
			if ((Validator.Errors.Count == 0))
			{
				// Copies the edited clone back into the original category, which is what makes the
				// edits visible to the caller.
				Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LaborCostCategoryManagerBC, LaborCostCategory>().CopyClones(_doubleCloned, _originalCloned);
				OnRequestClose();
			}
		}

		private void RemoveCondition(object param)
		{
			ConditionBuilder cond = param as ConditionBuilder;
			if (cond != null)
			{
				_laborCostCategoryService.RemoveCondition(_doubleCloned, cond);

				// Rules registered for the removed condition are dropped so its old errors cannot
				// block Ok.
				Validator.RemoveAllRules(cond, "ConditionBuilder.VariableLeft");
				Validator.RemoveAllRules(cond, "ConditionBuilder.VariableLeftType");
				Validator.RemoveAllRules(cond, "ConditionBuilder.VariableRight");
				Validator.RemoveAllRules(cond, "ConditionBuilder.ParenthesisLeft");
				Validator.RemoveAllRules(cond, "ConditionBuilder.ParenthesisRight");
				Validator.RemoveAllRules(cond, "ConditionBuilder.Operand");
			}
		}

		private void MoveUpCondition(object param)
		{
			MoveUpDown(param as ConditionBuilder, true);
		}

		private void MoveDownCondition(object param)
		{
			MoveUpDown(param as ConditionBuilder, false);
		}

		private void MoveUpDown(ConditionBuilder condition, bool isMovingConditionUp)
		{
			if (condition == null)
			{
				return;
			}

			var sourceIndex = _conditionsView.IndexOf(condition);
			int targetIndex = -1;
			if (isMovingConditionUp)
			{
				// The first item cannot move up and the last cannot move down; both cases return
				// without change.
				if (sourceIndex == 0)
				{
					return;
				}

				targetIndex = sourceIndex - 1;
			}
			else
			{
				if (sourceIndex == _conditionsView.Count - 1)
				{
					return;
				}

				targetIndex = sourceIndex + 1;
			}
			var targetCondition = _conditionsView.GetItemAt(targetIndex) as ConditionBuilder;
			// Swaps ItemOrder values rather than list positions; for example orders 2 and 3 become
			// 3 and 2.
			var targetIndexItemOrder = targetCondition.ItemOrder;
			var sourceIndexItemOrder = condition.ItemOrder;
			condition.ItemOrder = targetIndexItemOrder;
			targetCondition.ItemOrder = sourceIndexItemOrder;
			// The underlying collection is re-sorted so its order matches the new ItemOrder
			// values, then the view is refreshed.
			_doubleCloned.ConditionsCollection.Sort();
			_conditionsView.Refresh();
			// Keeps the moved condition selected so repeated moves act on the same item.
			_conditionsView.MoveCurrentTo(condition);
		}

		#endregion
		#region Commands

		/// <summary>
		/// Gets the ok command.
		/// </summary>
		/// <value>The ok command.</value>
		public ICommand OkCommand
		{
			get
			{
				return _okCommand;
			}
		}

		/// <summary>
		/// Gets the close command.
		/// </summary>
		/// <value>The close command.</value>
		public ICommand CloseCommand
		{
			get
			{
				return _closeCommand;
			}
		}

		/// <summary>
		/// Gets the add condition command.
		/// </summary>
		/// <value>The add condition command.</value>
		public ICommand AddConditionCommand
		{
			get
			{
				return _addConditionCommand;
			}
		}

		/// <summary>
		/// Gets the remove condition command.
		/// </summary>
		/// <value>The remove condition command.</value>
		public ICommand RemoveConditionCommand
		{
			get
			{
				return _removeConditionCommand;
			}
		}

		/// <summary>
		/// Gets the move up condition command.
		/// </summary>
		/// <value>The move up condition command.</value>
		public ICommand MoveUpConditionCommand
		{
			get
			{
				return _moveUpConditionCommand;
			}
		}

		/// <summary>
		/// Gets the move down condition command.
		/// </summary>
		/// <value>The move down condition command.</value>
		public ICommand MoveDownConditionCommand
		{
			get
			{
				return _moveDownConditionCommand;
			}
		}
		#endregion
	}
}
