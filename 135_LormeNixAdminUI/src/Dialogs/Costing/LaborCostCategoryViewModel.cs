using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using Prism.Commands;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
	/// <summary>
	/// Labor cost category view model
	/// </summary>
	public class LaborCostCategoryViewModel : SavableBaseViewModel, ISecurityLogicModel, IViewAware<ILaborCostCategoryWindow>
	{
		private readonly ILaborCostCategoryWindow _view;
		private readonly IAdminController _controller;
		private readonly LaborCostCalculationViewModel _laborCostCalculationViewModel;
		private readonly ILaborCostCalculationFactorProvider _factorProvider;
		private readonly LaborCostCategoryService _laborCostCategoryService;
		private readonly MaterialsLaborCostingConfigurationService _materialLaborCostingConfigurationService;
		private readonly LaborCostCategory _laborCostCategory;
		private readonly DelegateCommand _editCategoryConditionCommand;
		private readonly DelegateCommand _addCalculationCommand;
		private readonly DelegateCommand<LaborCostCalculation> _removeCalculationCommand;
		private readonly DelegateCommand<LaborCostCalculation> _moveUpCalculationCommand;
		private readonly DelegateCommand<LaborCostCalculation> _moveDownCalculationCommand;
		private readonly DelegateCommand _cancelCommand;
		private readonly DelegateCommand<RoutedEventArgs> _selectionChangingCommand;
		private readonly DelegateCommand<LaborCostCalculation> _selectionChangedCommand;
		private readonly ConfigurationBlock _configurationBlock;
		private readonly bool _isCalculationVisible;
		private readonly bool _canCreateCalculation;
		private readonly bool _canRemoveCalculation;
		private readonly ListCollectionView _calculationsView;

		/// <summary>
		/// Initializes a new instance of the <see cref="LaborCostCategoryViewModel"/> class.
		/// </summary>
		public LaborCostCategoryViewModel(
			ILaborCostCategoryWindow view,
			IAdminController controller,
			ILaborCostCalculationFactorProvider factorProvider,
			LaborCostCategoryService laborCostCategoryService,
			MaterialsLaborCostingConfigurationService materialsLaborCostingConfigurationService,
			SavableViewModelDependencies dependencies,
			LaborCostCategory laborCostCategory) : base(dependencies)
		{
			if (factorProvider == null)
			{
				// Only the factor provider is checked; the other dependencies are used as given.
				throw new ArgumentNullException("factorProvider");
			}
			_laborCostCategory = laborCostCategory;
			_view = view;
			_controller = controller;
			_factorProvider = factorProvider;
			_laborCostCategoryService = laborCostCategoryService;
			_materialLaborCostingConfigurationService = materialsLaborCostingConfigurationService;

			_editCategoryConditionCommand = new DelegateCommand(EditCategoryCondition);
			_addCalculationCommand = new DelegateCommand(AddCalculation);
			_removeCalculationCommand = new DelegateCommand<LaborCostCalculation>(RemoveCalculation);
			_moveUpCalculationCommand = new DelegateCommand<LaborCostCalculation>(MoveUpCalculation, CanMoveUpCalculation);
			_moveDownCalculationCommand = new DelegateCommand<LaborCostCalculation>(MoveDownCalculation, CanMoveDownCalculation);
			_cancelCommand = new DelegateCommand(OnRequestClose);
			_selectionChangingCommand = new DelegateCommand<RoutedEventArgs>(HandleSelectionChanging);
			_selectionChangedCommand = new DelegateCommand<LaborCostCalculation>(HandleSelectionChanged);

			_laborCostCalculationViewModel = new LaborCostCalculationViewModel(factorProvider, laborCostCategoryService, materialsLaborCostingConfigurationService, _laborCostCategory);
			_laborCostCalculationViewModel.FactorChanged += LaborCostCalculationViewModel_FactorChanged;

			// Privileges are read once, for a new calculation, and held for the life of the
			// dialog.
			var privilege = new LoginSecurityService().GetCurrentUserPrivilege(new LaborCostCalculation());
			// Each flag needs all bits of its privilege mask to be set, not just some of them.
			_isCalculationVisible = ((privilege & Privilege.Read) == Privilege.Read);
			_canCreateCalculation = ((privilege & Privilege.Create) == Privilege.Create);
			_canRemoveCalculation = ((privilege & Privilege.RemoveDeleteExecutePrivilege) == Privilege.RemoveDeleteExecutePrivilege);
			_configurationBlock = _laborCostCategory.ConfigurationBlock as ConfigurationBlock;

			// replace references in map models by clones
			_laborCostCategoryService.SwitchCalculationReferenceToClone(_laborCostCategory);

			_calculationsView = new ListCollectionView(this.Entity.LaborCostCalculations);
			_calculationsView.SortDescriptions.Add(new System.ComponentModel.SortDescription("ItemOrder", System.ComponentModel.ListSortDirection.Ascending));
			// The editor starts on the view's current item, which is null when the category has no
			// calculations.
			_laborCostCalculationViewModel.Calculation = _calculationsView.CurrentItem as LaborCostCalculation;
		}

		#region Model / View

		/// <summary>
		/// Gets the window title.
		/// </summary>
		public string Title
		{
			get
			{
				return string.Format(Administration.Resources.Resource.LaborCostCategoryWindow_Title, this.Entity.Name);
			}
		}

		/// <summary>
		/// Gets the labor cost calculation view model.
		/// </summary>
		public LaborCostCalculationViewModel LaborCostCalculationViewModel
		{
			get
			{
				return _laborCostCalculationViewModel;
			}
		}

		/// <summary>
		/// Gets the view.
		/// </summary>
		public ILaborCostCategoryWindow View
		{
			get { return _view; }
		}

		/// <summary>
		/// Gets the Entity.
		/// </summary>
		public LaborCostCategory Entity
		{
			get { return _laborCostCategory; }
		}

		/// <summary>
		/// Gets the parent.
		/// </summary>
		public ConfigurationBlock Parent
		{
			get
			{
				return _configurationBlock;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a boolean indicating if the Calculation edition UI is visible.
		/// </summary>
		public bool IsCalculationVisible
		{
			get { return _isCalculationVisible; }
		}

		/// <summary>
		/// Gets a boolean indicating whether we can create a Calculation.
		/// </summary>
		public bool CanCreateCalculation
		{
			get { return _canCreateCalculation; }
		}

		/// <summary>
		/// Gets a boolean indicating whether we can remove a Calculation.
		/// </summary>
		public bool CanRemoveCalculation
		{
			get { return _canRemoveCalculation; }
		}

		/// <summary>
		/// Gets the boolean indicating whether the product category property is enabled.
		/// </summary>
		public bool ProductCategoryEnabled
		{
			get
			{
				// Product category can change only when no calculations exist and the user may
				// view, create and remove calculations.
				return (this.Calculations.Count == 0)
						&& this.IsCalculationVisible
						&& this.CanCreateCalculation
						&& this.CanRemoveCalculation;
			}
		}

		/// <summary>
		/// Gets the factor provider.
		/// </summary>
		public ILaborCostCalculationFactorProvider FactorProvider
		{
			get { return _factorProvider; }
		}

		/// <summary>
		/// Gets the view listing all the Calculations.
		/// </summary>
		public ListCollectionView Calculations
		{
			get
			{
				return _calculationsView;
			}
		}
		#endregion

		#region Commands

		/// <summary>
		/// Gets the edit category condition command.
		/// </summary>
		public ICommand EditCategoryConditionCommand
		{
			get
			{
				return _editCategoryConditionCommand;
			}
		}

		/// <summary>
		/// Gets the AddCalculation command.
		/// </summary>
		public ICommand AddCalculationCommand
		{
			get
			{
				return _addCalculationCommand;
			}
		}

		/// <summary>
		/// Gets the RemoveCalculation command.
		/// </summary>
		public ICommand RemoveCalculationCommand
		{
			get
			{
				return _removeCalculationCommand;
			}
		}

		/// <summary>
		/// Gets the MoveUpCalculation command.
		/// </summary>
		public ICommand MoveUpCalculationCommand
		{
			get
			{
				return _moveUpCalculationCommand;
			}
		}

		/// <summary>
		/// Gets the MoveDownCalculation command.
		/// </summary>
		public ICommand MoveDownCalculationCommand
		{
			get
			{
				return _moveDownCalculationCommand;
			}
		}

		/// <summary>
		/// Gets the SelectionChanging command.
		/// </summary>
		public ICommand SelectionChangingCommand
		{
			get
			{
				return _selectionChangingCommand;
			}
		}

		/// <summary>
		/// Gets the cancel command.
		/// </summary>
		public ICommand CancelCommand
		{
			get
			{
				return _cancelCommand;
			}
		}

		/// <summary>
		/// Gets the SelectionChanged command.
		/// </summary>
		public ICommand SelectionChangedCommand
		{
			get
			{
				return _selectionChangedCommand;
			}
		}
		
		#endregion

		#region Implementation of ISecurityLogicModel

		/// <summary>
		/// Gets the model the security checks should target.
		/// </summary>
		public object GetSecurityModel(object dataModel)
		{
			return _laborCostCategory;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Gets the saving model.
		/// </summary>
		protected override object GetModel()
		{
			return _laborCostCategory;
		}

		/// <summary>
		/// Executes save.
		/// </summary>
		protected override ResultInfo DoSave()
		{
			// Handlers are detached for the save and reattached in PostSave, so changes made while
			// saving are not handled as user edits.
			_laborCostCalculationViewModel.RemoveAllPropertyChangedHandlers();
			// Leading and trailing spaces are trimmed from the name before it is saved.
			this.Entity.Name = this.Entity.Name.Trim();

			// remove condition attributes for calculations without condition
			foreach (var calc in this.Entity.LaborCostCalculations)
			{
				// A calculation whose mapping has no condition keeps no attribute conditions;
				// those left from an earlier mapping are cleared before saving.
				if ((calc.ComponentDetailMapping != null) && (calc.ComponentDetailMapping.HasCondition == false) && (calc.AttributeConditions.Count > 0))
				{
					_laborCostCategoryService.RemoveAllAttributeConditions(calc);
				}
			}

			return base.DoSave();
		}

		/// <summary>
		/// Executes post save.
		/// </summary>
		protected override void PostSave(ResultInfo info)
		{
			_laborCostCalculationViewModel.AddAllPropertyChangedHandlers();
			base.PostSave(info);
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Edits the category condition.
		/// </summary>
		private void EditCategoryCondition()
		{
			_materialLaborCostingConfigurationService.ShowEditLaborCostCategoryConditionDialog(_laborCostCategory, _configurationBlock);
			// The condition dialog edits the category directly, so Entity is raised again to
			// refresh its bindings.
			OnPropertyChanged(() => Entity);
		}

		/// <summary>
		/// Adds a new labor cost calculation.
		/// </summary>
		private void AddCalculation()
		{
			// When a calculation is selected, it must pass validation before another one is added;
			// with none selected the add goes ahead.
			if (_calculationsView.CurrentItem != null)
			{
				if (_laborCostCalculationViewModel.Validator.Validate().Count == 0)
				{
					DoAddCalculation();
				}
			}
			else
			{
				DoAddCalculation();
			}
		}

		/// <summary>
		/// Add Calculation if view model validation is ok.
		/// </summary>
		private void DoAddCalculation()
		{
			var c = _laborCostCategoryService.AddNewCalculation(_laborCostCategory);
			_laborCostCalculationViewModel.Calculation = c;
			_calculationsView.MoveCurrentTo(c);
			OnPropertyChanged(() => ProductCategoryEnabled);
			View.ScrollToSelectedRow();
			// Focus goes to the computation type box so the new calculation can be filled in at
			// once.
			_laborCostCalculationViewModel.IsComputationTypeComboBoxFocused = true;
		}

		/// <summary>
		/// Removes a labor cost calculation.
		/// </summary>
		private void RemoveCalculation(LaborCostCalculation calculation)
		{
			if (calculation is not null)
			{
				_laborCostCategoryService.RemoveCalculation(_laborCostCategory, calculation);
				// The editor follows whatever the view selects after the removal, which can be
				// null.
				_laborCostCalculationViewModel.Calculation = _calculationsView.CurrentItem as LaborCostCalculation;
				OnPropertyChanged(() => ProductCategoryEnabled);
			}
		}

		/// <summary>
		/// Moves the specifies calculation up
		/// </summary>
		private void MoveUpCalculation(LaborCostCalculation calculation)
		{
			// ItemOrder is zero-based here: CanMoveUpCalculation allows moving up only above 0.
			_laborCostCategoryService.MoveCalculationInCategory(_laborCostCategory, calculation, calculation.ItemOrder - 1);
			_calculationsView.Refresh();
			_moveUpCalculationCommand.RaiseCanExecuteChanged();
			_moveDownCalculationCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Determines whether the specified calculation can be moved up.
		/// </summary>
		private bool CanMoveUpCalculation(LaborCostCalculation calculation)
		{
			return (calculation?.ItemOrder > 0);
		}

		/// <summary>
		/// Determines whether the specified calculation can be moved down.
		/// </summary>
		private bool CanMoveDownCalculation(LaborCostCalculation calculation)
		{
			// With three calculations, only orders 0 and 1 can move down; a null calculation or
			// list gives false.
			return (calculation?.ItemOrder < (_laborCostCategory?.LaborCostCalculations?.Count - 1));
		}

		/// <summary>
		/// Moves the specified configured calculation down.
		/// </summary>
		private void MoveDownCalculation(LaborCostCalculation calculation)
		{
			_laborCostCategoryService.MoveCalculationInCategory(_laborCostCategory, calculation, calculation.ItemOrder + 1);
			_calculationsView.Refresh();
			_moveUpCalculationCommand.RaiseCanExecuteChanged();
			_moveDownCalculationCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Events that handles the current item is about to change in the Calculations view.
		/// </summary>
		private void HandleSelectionChanging(RoutedEventArgs args)
		{
			if (_laborCostCalculationViewModel.Validator.Validate().Count > 0)
			{
				// Marking the event handled stops the selection change while the current
				// calculation has errors.
				args.Handled = true;
			}
		}

		/// <summary>
		/// Handle the combobox selection event.
		/// </summary>
		private void HandleSelectionChanged(LaborCostCalculation calculation)
		{
			// Only the view's current item is loaded into the editor; move commands are
			// re-evaluated for the new selection either way.
			if (calculation == _calculationsView.CurrentItem)
			{
				_laborCostCalculationViewModel.Calculation = calculation;
			}

			_moveUpCalculationCommand.RaiseCanExecuteChanged();
			_moveDownCalculationCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Handles the factor changed event.
		/// </summary>
		private void LaborCostCalculationViewModel_FactorChanged(object sender, EventArgs e)
		{
			// A factor change counts as an unsaved change to the category.
			this.HasChanges = true;
		}
		#endregion
	}
}
