/*
 * Backs a formula look-up control. It keeps the list of formulas the control may offer, each
 * wrapped with its resolved category, subcategory and unit type. Its commands open a picker
 * dialog, clear the selection after confirmation, reload the list when the popup opens, and open
 * the formula builder. Each command receives the control itself so it can write the control's
 * SelectedFormula. Initialize must be called first, because it fixes the formula filter and loads
 * the category lookup that CreateDisplayFormula reads. The picker, popup and builder handlers each
 * reload the list before using it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Formulas;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Unity;
using Unity.Resolution;

namespace LormeNix.Common.UI.UserControls.Formulas
{
	public class FormulaLookUpViewModel : EmptyViewModel, IFormulaLookUpViewModel
	{

		#region Instance Fields

		/// <summary>
		/// Used only to resolve the formula builder window and its view model.
		/// </summary>
		private readonly IUnityContainer _container;
		private readonly Func<FormulaPickerViewModel> _createFormulaPicker;

		private readonly DelegateCommand<Tuple<IFormulaLookUpUC, Formula>> _openFormulaPickerCommand;
		private readonly DelegateCommand<Tuple<IFormulaLookUpUC, Formula>> _clearFormulaCommand;
		private readonly DelegateCommand<object> _popupOpeningCommand;
		private readonly DelegateCommand<object> _openFormulaBuilderCommand;

		private readonly ICommonDialogService _commonDialogService;
		/// <summary>
		/// After the picker or popup opens, this holds a deferred filter over the loaded array
		/// rather than an array.
		/// </summary>
		private IEnumerable<DisplayFormula> _formulas;
		/// <summary>
		/// Maps categories, subcategories and unit types by their Id; it stays null until
		/// Initialize runs.
		/// </summary>
		private Dictionary<Guid, ApplicationSelectionListItem> _allCategories;
		private Predicate<Formula> _formulaFilter;
		private bool _areControlsFocusable = true;
		private bool _isBuilderButtonVisible;
		#endregion

		#region Commands

		public ICommand OpenFormulaPickerCommand
		{
			get
			{
				return _openFormulaPickerCommand;
			}
		}
		public ICommand ClearFormulaCommand
		{
			get
			{
				return _clearFormulaCommand;
			}
		}

		public ICommand PopupOpeningCommand
		{
			get
			{
				return _popupOpeningCommand;
			}
		}

		public ICommand OpenFormulaBuilderCommand
		{
			get
			{
				return _openFormulaBuilderCommand;
			}
		}

		#endregion
		public IEnumerable<DisplayFormula> Formulas
		{
			get { return _formulas; }

			private set { SetObject(ref _formulas, value, nameof(Formulas)); }
		}

		public IDictionary<Guid, ApplicationSelectionListItem> AllCategories
		{
			get
			{
				return _allCategories;
			}
		}

		public bool IsBuilderButtonVisible
		{
			get { return _isBuilderButtonVisible; }
			set { Set(ref _isBuilderButtonVisible, value, nameof(IsBuilderButtonVisible)); }
		}

		public bool AreControlsFocusable
		{
			get { return _areControlsFocusable; }
			set { Set(ref _areControlsFocusable, value, nameof(AreControlsFocusable)); }
		}

		private Predicate<Formula> FormulaFilter
		{
			// A null filter, including one passed to Initialize, accepts every formula.
			get { return _formulaFilter ?? (formula => true); }
			set { _formulaFilter = value; }
		}

		#region Constructors

		public FormulaLookUpViewModel(IUnityContainer container, Func<FormulaPickerViewModel> formulaPickerFactory, ICommonDialogService commonDialogService)
		{
			_container = container ?? throw new ArgumentNullException(nameof(container));
			_createFormulaPicker = formulaPickerFactory ?? throw new ArgumentNullException(nameof(formulaPickerFactory));
			_commonDialogService = commonDialogService;
			_openFormulaPickerCommand = new DelegateCommand<Tuple<IFormulaLookUpUC, Formula>>(OnOpenFormulaPicker);
			_clearFormulaCommand = new DelegateCommand<Tuple<IFormulaLookUpUC, Formula>>(ClearSelectedFormula);
			_popupOpeningCommand = new DelegateCommand<object>(PopupOpeningInitializeFormulas);
			_openFormulaBuilderCommand = new DelegateCommand<object>(OnShowFormulaBuilder);
		}
		#endregion
		public void Initialize()
		{
			// By default only formulas whose declared data type is Numeric are offered.
			Initialize(formula => formula.DeclaredDataType == DataType.Numeric);
		}

		public void Initialize(Predicate<Formula> formulaFilter)
		{
			FormulaFilter = formulaFilter;
			InitializeCategories();
			InitializeFormulas();
		}

		private void InitializeCategories()
		{
			// The three lists share one key space, so ToDictionary throws if any Id appears twice
			// across them.
			_allCategories = FormulaManagerBC.GetFormulaCategories()
							.Concat(FormulaManagerBC.GetFormulaSubCategories())
							.Concat(FormulaManagerBC.GetFormulaUnitTypes())
							.ToDictionary(item => item.Id);
		}

		private void InitializeFormulas()
		{
			// Keeps only the formulas that pass FormulaFilter. A formula that is already listed
			// (compared with ==) reuses its existing DisplayFormula, so wrapper instances stay
			// stable across reloads. ToArray runs before the setter, so the lambda still reads the
			// previous Formulas.
			Formulas = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().GetAllItems(null, Guid.Empty, null).Cast<Formula>()
										.Where(formula => FormulaFilter(formula))
										.Select(formula =>
										{
											if (Formulas != null)
											{
												return Formulas.FirstOrDefault(df => df.Formula == formula)
															?? CreateDisplayFormula(formula);
											}

											return CreateDisplayFormula(formula);
										}).ToArray();
		}

		private DisplayFormula CreateDisplayFormula(Formula formula)
		{
			var category = LookUpListItem(formula.CategoryId);
			var subCategory = LookUpListItem(formula.SubCategoryId);
			var unitType = LookUpListItem(formula.UnitTypeId);
			return new DisplayFormula(formula, category, subCategory, unitType);
		}

		/// <summary>
		/// Returns null for a missing Id or an Id not in the lookup, so a DisplayFormula may carry
		/// null parts.
		/// </summary>
		private ApplicationSelectionListItem LookUpListItem(Guid? id)
		{
			ApplicationSelectionListItem category = null;
			if (id != null)
			{
				_allCategories.TryGetValue(id.Value, out category);
			}

			return category;
		}

		/// <summary>
		/// The parameter pairs the control with its current formula; if the control is missing,
		/// nothing happens.
		/// </summary>
		private void OnOpenFormulaPicker(Tuple<IFormulaLookUpUC, Formula> parameter)
		{
			if (parameter == null || parameter.Item1 == null)
			{
				return;
			}

			var sender = parameter.Item1;
			var selectedFormula = parameter.Item2;

			InitializeFormulas();
			// Keeps active formulas, plus the selected formula and its parent even when they are
			// inactive. Example: for an inactive selection with ParentFormulaId P, both the
			// selection and P stay listed.
			Formulas = Formulas.Where(df => df.Formula.IsActive || (selectedFormula != null && (df.Formula.Id == selectedFormula.ParentFormulaId || df.Formula.Id == selectedFormula.Id)));

			// The picker receives the restricted set, and the control's selection is replaced only
			// when the result has a value.
			var result = _commonDialogService.ShowFormulaPickerDialog(selectedFormula, _createFormulaPicker, _formulas.Select(displayFormula => displayFormula.Formula));
			if (result.HasValue)
			{
				sender.SelectedFormula = result.SelectedFormula;
			}
		}

		private void ClearSelectedFormula(Tuple<IFormulaLookUpUC, Formula> parameter)
		{
			if (parameter == null || parameter.Item1 == null)
			{
				return;
			}

			var sender = parameter.Item1;
			// Nothing happens when no formula is selected; otherwise the user must confirm with OK
			// before the selection is cleared.
			if (parameter.Item2 != null && MessageBoxEx.ShowWarningMessage(Resource.ClearFormula_Confirm_Msg, String.Empty) == MessageBoxEx.ResultValue.OK)
			{
				sender.SelectedFormula = null;
			}
		}

		private void PopupOpeningInitializeFormulas(object parameter)
		{
			// A parameter that is not a Formula counts as no selection, so only active formulas
			// remain.
			var selectedFormula = parameter as Formula;

			InitializeFormulas();
			Formulas = Formulas.Where(df => df.Formula.IsActive || (selectedFormula != null && (df.Formula.Id == selectedFormula.ParentFormulaId || df.Formula.Id == selectedFormula.Id)));
		}

		private void OnShowFormulaBuilder(object parameter)
		{
			var target = parameter as IFormulaLookUpUC;
			if (target == null)
			{
				return;
			}

			// A new FormulaManager fills the view model's constructor parameter named
			// formulaManager, and the window receives that view model through its ViewModel
			// property. ShowDialog blocks until the window closes.
			var formulaManager = new FormulaManager();
			var viewModel = _container.Resolve<FormulaBuilderWindowViewModel>(new ParameterOverride("formulaManager", formulaManager));
			var builder = _container.Resolve<FormulaBuilderWindow>(new PropertyOverride("ViewModel", viewModel));
			builder.ShowDialog();

			var lastEditedFormula = viewModel.FormulaBuilderViewModel.CurrentFormula;
			InitializeFormulas();
			// Selects the reloaded formula that has the last edited formula's Id. If no such
			// formula is listed, for example because FormulaFilter excludes it, the previous
			// selection stays.
			target.SelectedFormula = Formulas.Select(df => df.Formula).FirstOrDefault(f => f.Id == lastEditedFormula.Id) ?? target.SelectedFormula;
		}
	}
}
