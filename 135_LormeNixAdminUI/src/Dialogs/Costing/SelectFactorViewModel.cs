/*
 * View model for a dialog that picks the factor of a labor cost calculation: a constant, variable,
 * formula or matrix. Initialize must be called after construction. It snapshots the given
 * calculation and component views, builds sorted and filtered views over the factor provider's
 * lists, and preselects the stored factor type and factor. Changing SelectedFactorType refilters
 * the lists and picks a default item. For matrices it picks the calculation's stored matrix and
 * builds a MatrixAxis for its axes. On close, the axis inputs are written back into the
 * calculation's matrix parameters, or all of them are removed for other factor types. Validation
 * then runs, and the dialog asks to close only when no rule is broken.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.UI.Commands;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
	public class SelectFactorViewModel : ValidatableViewModel, IFormulaPickerViewModel
	{
		private readonly FormulaCategoriesPresentationModel _categoriesModel = new FormulaCategoriesPresentationModel();
		private readonly IBlockFormulaPropertiesBuilder _blockFormulaPropertiesBuilder;

		private ILaborCostCalculationFactorProvider _factorProvider;
		private BaseEntity _selectedFactor;
		private FactorType _selectedFactorType;
		private LaborCostCalculation _laborCostCalculation;
		private DelegateCommand<object> _closeCommand;
		private DelegateCommand<object> _matrixChangedCommand;
		private IEnumerable<FactorType> _factorTypes;
		private ICollectionView _valuesView;
		private ListCollectionView _formulasView;
		/// <summary>
		/// Tracked separately from SelectedFactor; Validate reads the formula string from this
		/// field when the type is Formula.
		/// </summary>
		private Formula _selectedFormula;
		private ICollectionView _matricesView;
		private MatrixAxis _matrixAxis;
		private List<LaborCostCalculation> _availableCalculations;
		private List<ComponentDetailMapping> _componentDetails;
		/// <summary>
		/// Loaded once, on the first matrix shown, and reused for every later MatrixAxis.
		/// </summary>
		private IEnumerable<Constant> _constantsForMatrixAxis;
		private IEnumerable<Constant> _variablesForMatrixAxis;

		public string Title
		{
			get
			{
				return string.Format(LormeNix.Administration.Resources.Resource.SelectFactorWindow_Title, LaborCostCalculation.Name);
			}
		}

		public LaborCostCalculation LaborCostCalculation
		{
			get
			{
				return _laborCostCalculation;
			}
		}

		public BaseEntity SelectedFactor
		{
			get
			{
				return _selectedFactor;
			}
			set
			{
				SetObject(ref this._selectedFactor, value, "SelectedFactor");
			}
		}

		public FactorType SelectedFactorType
		{
			get
			{
				return _selectedFactorType;
			}
			set
			{
				// The guard keeps an unchanged value from re-running OnSelectedFactorTypeChanged,
				// which would reset the selected factor to a default item.
				if (_selectedFactorType != value)
				{
					_selectedFactorType = value;
					OnPropertyChanged("SelectedFactorType");
					OnSelectedFactorTypeChanged(value);
				}
			}
		}

		public ICommand CloseCommand
		{
			get
			{
				return _closeCommand;
			}
		}

		public ICommand MatrixChangedCommand
		{
			get
			{
				return _matrixChangedCommand;
			}
		}

		public IEnumerable<FactorType> FactorTypes
		{
			get
			{
				return _factorTypes;
			}
		}

		public ICollectionView ValuesView
		{
			get
			{
				return _valuesView;
			}
		}

		public ICollectionView MatricesView
		{
			get
			{
				return _matricesView;
			}
		}

		public MatrixAxis MatrixAxisView
		{
			get
			{
				return _matrixAxis;
			}
			set
			{
				// Reference comparison, so each new MatrixAxis built by SetMatrixAxisView raises
				// the change.
				if (_matrixAxis != value)
				{
					_matrixAxis = value;
					OnPropertyChanged("MatrixAxisView");
				}
			}
		}

		public SelectFactorViewModel(IBlockFormulaPropertiesBuilder blockFormulaPropertiesBuilder)
		{
			_closeCommand = new DelegateCommand<object>(OnClose);
			_matrixChangedCommand = new DelegateCommand<object>(OnMatrixChanged);
			_blockFormulaPropertiesBuilder = blockFormulaPropertiesBuilder;
		}

		public void Initialize(LaborCostCalculation laborCostCalculation, ILaborCostCalculationFactorProvider factorProvider, ListCollectionView availableCalculationsView, ListCollectionView componentDetailsView)
		{
			if (laborCostCalculation == null)
				throw new ArgumentNullException("laborCostCalculation");

			if (factorProvider == null)
				throw new ArgumentNullException("factorProvider");

			_laborCostCalculation = laborCostCalculation;
			_factorProvider = factorProvider;

			// Enumerating the views captures only the items they expose at this moment; later
			// changes to the views do not reach these lists.
			_availableCalculations = new List<LaborCostCalculation>();
			foreach (LaborCostCalculation calc in availableCalculationsView)
				_availableCalculations.Add(calc);

			_componentDetails = new List<ComponentDetailMapping>();
			foreach (ComponentDetailMapping c in componentDetailsView)
				_componentDetails.Add(c);

			_factorTypes = LaborCostCalculationBC.GetFactorDataTypes();

			_valuesView = new CollectionView(_factorProvider.Values.OrderBy(c => c.Name));
			// SelectedFactorType still has its default value here; the Refresh in
			// OnSelectedFactorTypeChanged applies the real filter.
			_valuesView.Filter = ValuesViewFilter;

			// The filter reads _selectedFormula, which is taken from the stored factor first so an
			// inactive formula assigned to the calculation is still listed.
			_selectedFormula = GetSelectedFactor(_laborCostCalculation) as Formula;
			_formulasView = new ListCollectionView(_factorProvider.Formulas.Where(f =>
				f.IsActive || (_selectedFormula != null && f.Id.Equals(_selectedFormula.Id))).ToList());
			_formulasView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
			_categoriesModel.Initialize(() => _formulasView);
			_formulasView.Filter = _categoriesModel.FormulasFilter;

			_matricesView = new CollectionView(_factorProvider.Matrices.OrderBy(m => m.Name));

			// A stored InputValue type preselects the first factor data type instead. The setter
			// runs OnSelectedFactorTypeChanged, which picks a default item, and the next line
			// replaces it with the stored factor. Example: type Constant with FactorId X first
			// selects the alphabetically first constant, then X.
			SelectedFactorType = _laborCostCalculation.FactorType == FactorType.InputValue ? _factorTypes.First() : _laborCostCalculation.FactorType;
			SelectedFactor = GetSelectedFactor(_laborCostCalculation);
			// Resyncs the field, because the type change may have set it to the first formula; it
			// becomes null when the stored factor is not a Formula.
			_selectedFormula = SelectedFactor as Formula;
		}

		public override IList<BrokenRule> Validate()
		{
			IList<BrokenRule> result = base.Validate();
			if (SelectedFactorType == FactorType.Formula)
			{
				// On an invalid formula, a broken rule is added and every broken rule collected so
				// far is shown in an error message box.
				if (_blockFormulaPropertiesBuilder.IsFormulaInvalid(_selectedFormula.Instruction.FormulaString))
				{
					result.Add(new BrokenRule(LormeNix.Common.Resources.Resource.LaborCostCalculation_Formula_ContainsItemProperties));
					MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_ValidatingData, result);
                }
			}
			return result;
		}

		private bool ValuesViewFilter(object parameter)
		{
			// The cast expects every item in the values view to be a Constant. For Formula and
			// Matrix types, the filter hides everything.
			Constant c = (Constant)parameter;
			switch (SelectedFactorType)
			{
				case FactorType.Constant:
					return c.ObjectType == ObjectType.Constant;

				case FactorType.Variable:
					return c.ObjectType == ObjectType.Variable;

				default:
					return false;
			}
		}

		private void OnSelectedFactorTypeChanged(FactorType factorType)
		{
			OnPropertyChanged("Factors");

			switch (factorType)
			{
				case FactorType.Constant:
				case FactorType.Variable:
					_valuesView.Refresh();
                    // If no item passes the filter, CurrentItem is null and SelectedFactor becomes
                    // null.
                    _valuesView.MoveCurrentToFirst();
					SelectedFactor = (Constant)_valuesView.CurrentItem;
					break;

				case FactorType.Formula:
					_formulasView.MoveCurrentToFirst();
					SelectedFormula = (Formula)_formulasView.CurrentItem;
					break;

				case FactorType.Matrix:
					// Moves to the calculation's stored matrix when it is in the list; otherwise
					// the view keeps its current item.
					foreach (BaseEntity obj in _matricesView)
					{
						if (obj.Id.Equals(_laborCostCalculation.FactorId))
						{
							_matricesView.MoveCurrentTo(obj);
							break;
						}
					}
					Matrix matrix = _matricesView.CurrentItem as Matrix;
					SelectedFactor = matrix;
					// A null matrix leaves the previous MatrixAxisView in place.
					SetMatrixAxisView(matrix);
					break;
			}

			// Raised unconditionally, so bindings refresh even when the factor object itself did
			// not change.
			OnPropertyChanged("SelectedFactor");
		}

		private void SetMatrixAxisView(Matrix matrix)
		{
			if (matrix != null)
			{
				if (_constantsForMatrixAxis == null || _variablesForMatrixAxis == null)
				{
					IEnumerable<Constant> factors = ((RootEntityManagerBC<Constant, ConstantManagerBC>)ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>())
						.GetAllItems(null, Guid.Empty, null).Cast<Constant>().ToArray();
					_constantsForMatrixAxis = factors.Where(c => c.ObjectType == ObjectType.Constant);
					// Where is deferred over the materialized array, so the manager is queried
					// only once.
					_variablesForMatrixAxis = factors.Where(c => c.ObjectType == ObjectType.Variable);
				}
				this.MatrixAxisView = new MatrixAxis(matrix, _constantsForMatrixAxis, _variablesForMatrixAxis, _availableCalculations, _componentDetails, _laborCostCalculation);
			}
		}

		/// <summary>
		/// Finds the stored factor by FactorId in the provider list that matches the calculation's
		/// type, returning null when no item matches. Any other type falls back to the provider's
		/// first constant.
		/// </summary>
		private BaseEntity GetSelectedFactor(LaborCostCalculation calculation)
		{
			BaseEntity factor = null;

			switch (calculation.FactorType)
			{
				case FactorType.Constant:
				case FactorType.Variable:
					factor = _factorProvider.Values.FirstOrDefault(value => value.Id.Equals(calculation.FactorId));
					break;

				case FactorType.Formula:
					factor = _factorProvider.Formulas.FirstOrDefault(formula => formula.Id.Equals(calculation.FactorId));
					break;

				case FactorType.Matrix:
					factor = _factorProvider.Matrices.FirstOrDefault(matrix => matrix.Id.Equals(calculation.FactorId));
					break;

				default:
					factor = _factorProvider.Constants.FirstOrDefault();
					break;
			}

			return factor;
		}

        private void OnClose(object parameter)
        {
            // A Matrix type with no axis view falls to the else branch and loses all its matrix
            // parameters.
            if ((this.SelectedFactorType == FactorType.Matrix) && (this.MatrixAxisView != null))
            {
                UpdateLaborCostCalculationMatrixParameters(AxisType.Row, MatrixAxisView.Row);
                UpdateLaborCostCalculationMatrixParameters(AxisType.Column, MatrixAxisView.Column);
                // Layer is null for two-dimensional matrices, which removes any stored layer
                // parameter.
                UpdateLaborCostCalculationMatrixParameters(AxisType.Layer, MatrixAxisView.Layer);
            }
            else
            {
                LaborCostCalculationBC.RemoveAllMatrixParameters(_laborCostCalculation);
            }

            // Parameter changes are already applied before validation; the dialog requests close
            // only when Validate returns no broken rules.
            if (!Validate().Any())
            {
                OnRequestClose(true);
            }
        }

		/// <summary>
		/// An existing parameter for the axis is kept, and only its AxisValueId is updated.
		/// Example: with no stored Column parameter, the new MatrixParameter(Id, Column) made by
		/// MatrixAxis is added here and then takes the input's AxisValueId. A null input removes
		/// the stored parameter.
		/// </summary>
		private void UpdateLaborCostCalculationMatrixParameters(AxisType axisType, MatrixAxisInputValue input)
		{
			var matrixParameter = _laborCostCalculation.MatrixParametersCollection.FirstOrDefault(p => p.AxisType == axisType);

			if (input != null)
			{
				if (matrixParameter == null)
				{
					matrixParameter = input.MatrixParameter;
					LaborCostCalculationBC.AddMatrixParameter(_laborCostCalculation, matrixParameter);
                }

				matrixParameter.AxisValueId = input.AxisValueId;
            }
			else
			{
				if (matrixParameter != null)
				{
					LaborCostCalculationBC.RemoveMatrixParameter(_laborCostCalculation, matrixParameter);
				}
			}
		}

		private void OnMatrixChanged(object parameter)
		{
			// Rebuilds the axis inputs for the newly current matrix, replacing any earlier axis
			// choices.
			SetMatrixAxisView(_matricesView.CurrentItem as Matrix);
		}

        public FormulaCategoriesPresentationModel FormulaCategoriesPresentationModel => _categoriesModel;

        public ICollectionView FormulasView => _formulasView;

        public Formula SelectedFormula
		{
			get => _selectedFormula;
			// There is no equality check, so every assignment also overwrites SelectedFactor and
			// raises the change.
			set
			{
				SelectedFactor = value;
				_selectedFormula = value;
				OnPropertyChanged(nameof(SelectedFormula));
			}
		}
	}
}
