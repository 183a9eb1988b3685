/*
 * Backs a WPF editor for one labor cost calculation inside a labor cost category. The constructor
 * loads lookup lists from the services into collection views. It also refills the shared
 * ApplicationModel.AssemblyWorkStationsNames with the workstations of every facility under the
 * configuration block's organization. Assigning Calculation swaps the edited calculation: it hands
 * clones of the outgoing conditions back to the previous calculation, moves the PropertyChanged
 * subscription, seeds the rate and factor text, and rebuilds the condition views. Edits to the
 * calculation's component data, output type or level pass through Calculation_PropertyChanged,
 * which resets attribute conditions, adjusts rate and factor, or forces fixed defaults. Commands
 * send list edits to LaborCostCategoryService and dialogs to
 * MaterialsLaborCostingConfigurationService, and Cleanup detaches every handler.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.Services;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation.Rules;
using LormeNix.Fusion.Model;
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
    public class LaborCostCalculationViewModel : ValidatableViewModel, ICleanupable
    {
        /// <summary>
        /// Its Values are the source of the LaborRates list, and it is also passed to the
        /// select-factor dialog.
        /// </summary>
        private readonly ILaborCostCalculationFactorProvider _factorProvider;
        private readonly LaborCostCategoryService _laborCostCategoryService;
        private readonly MaterialsLaborCostingConfigurationService _materialsLaborCostConfigurationService;
        /// <summary>
        /// Both parenthesis arrays are read from the service once, at construction, and are exposed
        /// unchanged to the view.
        /// </summary>
        private readonly string[] _openParentheses;
        private readonly string[] _closeParentheses;

        private readonly DelegateCommand _addConditionsCommand;
        private readonly DelegateCommand _removeConditionsCommand;
        private readonly DelegateCommand _addConditionCommand;
        private readonly DelegateCommand<ConditionBuilder> _removeConditionCommand;
        private readonly DelegateCommand<ConditionBuilder> _moveUpConditionCommand;
        private readonly DelegateCommand<ConditionBuilder> _moveDownConditionCommand;

        private readonly DelegateCommand _addAttributeConditionCommand;
        private readonly DelegateCommand _addMultipleAttributeConditionCommand;
        private readonly DelegateCommand<ConditionBuilder> _removeAttributeConditionCommand;
        private readonly DelegateCommand<ConditionBuilder> _moveUpAttributeConditionCommand;
        private readonly DelegateCommand<ConditionBuilder> _moveDownAttributeConditionCommand;
        private readonly DelegateCommand _selectFactorCommand;
        /// <summary>
        /// These five fields come from the category given to the constructor. The organization is
        /// read from the configuration block that ConfigurationBlockManagerBC returns for the
        /// category's block id.
        /// </summary>
        private readonly Guid _configurationBlockId;
        private readonly CostProductCategoryEnum _productCategory;
        private readonly LaborCostCategory _laborCostCategory;
        private readonly ConfigurationBlock _configurationBlock;
        private readonly IOrganization _organization;

        /// <summary>
        /// _availableCalculationsView is filtered by GetAvailableCalculations. _distributionTypes
        /// holds only the component detail whose Id equals _nominalVolumeGuid.
        /// </summary>
        private readonly ListCollectionView _laborWorkTypesView;
        private readonly ListCollectionView _distributionTypes;
        private readonly ListCollectionView _laborRatesView;
        private readonly ListCollectionView _availableCalculationsView;
        private readonly ListCollectionView _categoriesView;
        private readonly ListCollectionView _componentDetailsView;
        private readonly ListCollectionView _calculationsConditionsAttributesView;
        private readonly ListCollectionView _conditionAllCriteriasView;
        private readonly ListCollectionView _conditionEqualOrNotEqualCriteriasView;

        /// <summary>
        /// When componentData.Name equals this value, the attribute conditions are pre-filled with
        /// Boolean defaults of false and then locked.
        /// </summary>
        private const String _jointChange = "JointChange";
        /// <summary>
        /// Compared with ConditionName in ResetAttributeConditions. A match pre-fills the
        /// conditions with Boolean defaults of true and locks them.
        /// </summary>
        private const String _getIncludeEndVerticals = "GetIncludeEndVerticals";
        /// <summary>
        /// Both ids are looked up in ApplicationModel.ComponentDetails with First, which throws
        /// InvalidOperationException when no entry matches.
        /// </summary>
        private readonly Guid _uniquePiecesGuid = new Guid("81860828-7cc9-4aa3-9593-cfd6f55aad6b");
        private readonly Guid _nominalVolumeGuid = new Guid("73dd3b75-a7d7-4d02-8496-5e758e4ec91a");

        /// <summary>
        /// Rebuilt by InitializeMaterialMapping and ResetAttributeConditions from the condition
        /// attributes of the current component data, and set to null when that data has no
        /// condition.
        /// </summary>
        private ListCollectionView _attributesForConditionsVariableLeft;
        private ListCollectionView _attributeConditionsVariableRightValues;
        private ListCollectionView _conditionsView;
        private ListCollectionView _attributeConditionsView;
        private LaborCostCalculation _calculation;
        private ConditionBuilder _selectedCalculationCondition;
        private ConditionBuilder _selectedAttributeCondition;

        /// <summary>
        /// Starts true. PopulateConditions, called with its default arguments, sets it to false,
        /// which disables all five attribute-condition commands.
        /// </summary>
        private Boolean _areAttributeConditionsEditable = true;
        private String _calculationLaborRate;
        private String _calculationLaborFactor;
        /// <summary>
        /// Holds the condition attribute named Resource.Attributes_Material, or null when there is
        /// none. It gates CanShowMultiple and is passed to the add-multiple dialog.
        /// </summary>
        private ComponentDetailMapping _materialMapping;
        private Boolean _isComputationTypeComboBoxFocused;
        private Boolean _isShowCondition;
        private Boolean _canShowMultiple;

        /// <summary>
        /// Initialized with an empty delegate, so Invoke never meets a null event. OnSelectFactor
        /// raises it only when it assigns a different factor id.
        /// </summary>
        public event EventHandler FactorChanged = (a, b) => { };

        public LaborCostCalculationViewModel(ILaborCostCalculationFactorProvider factorProvider, LaborCostCategoryService laborCostCategoryService,
            MaterialsLaborCostingConfigurationService materialsLaborCostConfigurationService, LaborCostCategory laborCostCategory)
        {
            // Only factorProvider is checked. The other arguments are dereferenced below without a
            // check, so a null category or service fails with NullReferenceException.
            if (factorProvider == null)
            {
                throw new ArgumentNullException(nameof(factorProvider));
            }

            _laborCostCategoryService = laborCostCategoryService;
            _materialsLaborCostConfigurationService = materialsLaborCostConfigurationService;

            _factorProvider = factorProvider;
            _laborCostCategory = laborCostCategory;

            _configurationBlockId = _laborCostCategory.ConfigurationBlockId;
            // The block's Organization is the root of the tree that PopulateListOfFacilities walks
            // further down.
            _configurationBlock = ConfigurationBlockManagerBC.Instance.Get(laborCostCategory.ConfigurationBlockId);
            _organization = _configurationBlock.Organization;
            _productCategory = _laborCostCategory.ProductCategory;

            // CanSelectFactor requires a current calculation. The Calculation setter calls
            // RaiseCanExecuteChanged on every swap, so the button follows the selection.
            _selectFactorCommand = new DelegateCommand(OnSelectFactor, CanSelectFactor);
            // This command only reveals the condition area. Actual conditions are created by
            // AddConditionCommand.
            _addConditionsCommand = new DelegateCommand(() => IsShowCondition = true);
            _removeConditionsCommand = new DelegateCommand(RemoveAllConditions);
            _removeConditionCommand = new DelegateCommand<ConditionBuilder>(RemoveCondition);
            _moveUpConditionCommand = new DelegateCommand<ConditionBuilder>(MoveUpCondition);
            _moveDownConditionCommand = new DelegateCommand<ConditionBuilder>(MoveDownCondition);
            // The five attribute-condition commands share the AreAttributeConditionsEditable gate.
            // That property's setter re-raises CanExecuteChanged on each of them.
            _addAttributeConditionCommand = new DelegateCommand(OnAddAttributeCondition, () => AreAttributeConditionsEditable);
            _addMultipleAttributeConditionCommand = new DelegateCommand(OnAddMultipleAttributeCondition, () => AreAttributeConditionsEditable);
            _removeAttributeConditionCommand = new DelegateCommand<ConditionBuilder>(RemoveAttributeCondition, c => AreAttributeConditionsEditable);
            _moveUpAttributeConditionCommand = new DelegateCommand<ConditionBuilder>(MoveUpAttributeCondition, c => AreAttributeConditionsEditable);
            _moveDownAttributeConditionCommand = new DelegateCommand<ConditionBuilder>(MoveDownAttributeCondition, c => AreAttributeConditionsEditable);
            // Needs a current calculation, because ConditionsView only exists after Calculation
            // has been set. After the service adds the condition, the last item of the view
            // becomes current.
            _addConditionCommand = new DelegateCommand(() =>
            {
                _laborCostCategoryService.AddNewCondition(_calculation);

                ConditionsView.MoveCurrentToLast();
            });

            _openParentheses = _laborCostCategoryService.GetOpenParentheses();
            _closeParentheses = _laborCostCategoryService.GetCloseParentheses();
            _laborWorkTypesView = new ListCollectionView((System.Collections.IList)_laborCostCategoryService.GetLaborWorkTypes(_configurationBlock));
            _laborRatesView = new ListCollectionView(ConstantBC.CreateClonedConstants(_factorProvider.Values));
            _categoriesView = new ListCollectionView((System.Collections.IList)_laborCostCategoryService.GetLaborCostCategories(_configurationBlock));
            _componentDetailsView = new ListCollectionView(_laborCostCategoryService.GetSortedComponentDetails(ProductCategory));
            _calculationsConditionsAttributesView = new ListCollectionView((System.Collections.IList)_laborCostCategoryService.GetSortedCalculationCategoryConditionAttributes(ProductCategory));
            // The view wraps the category's own calculation list. The filter set at the end of the
            // constructor hides the current calculation and every later one.
            _availableCalculationsView = new ListCollectionView(_laborCostCategory.LaborCostCalculations);
            // Copies ApplicationModel.ComponentDetails and keeps only entries with the
            // nominal-volume id, so the distribution choice has at most one entry.
            _distributionTypes = new ListCollectionView(new List<ComponentDetailMapping>(ApplicationModel.ComponentDetails).Where(x => x.Id == _nominalVolumeGuid).ToList());

            // Collects the ids of facilities under the organization tree. The shared name list is
            // then reset to a single placeholder entry made of Guid.Empty and an empty string.
            var organizations = new List<Guid>();
            PopulateListOfFacilities(_organization, organizations);
            ApplicationModel.AssemblyWorkStationsNames.Clear();
            ApplicationModel.AssemblyWorkStationsNames.Add(new IdValuePair(Guid.Empty, string.Empty));
            var facilityWorkStationManagerBC = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.WorkStations.FacilityWorkStationManagerBC, LormeNix.Administration.BusinessEntities.WorkStations.FacilityWorkStation>();

            // A station listed by several facilities is added only once, because of the Id check.
            // For example, if two facilities both return station A, the list becomes the
            // placeholder followed by A.
            foreach (var organizationId in organizations)
            {
                foreach (var station in facilityWorkStationManagerBC.GetFacilityWorkStationIdAndNames(organizationId, false, false, false, false, false))
                {
                    if (!ApplicationModel.AssemblyWorkStationsNames.Any(a => a.Id == station.Id))
                    {
                        ApplicationModel.AssemblyWorkStationsNames.Add(station);
                    }
                }
            }

            // Two criteria lists are built: one with only EqualTo and NotEqualTo, and one with
            // every CriteriaType value.
            _conditionEqualOrNotEqualCriteriasView = new ListCollectionView(new List<CriteriaType> { CriteriaType.EqualTo, CriteriaType.NotEqualTo });
            _conditionAllCriteriasView = new ListCollectionView(Enum.GetValues(typeof(CriteriaType)));

            // The filter reads _calculation. The Calculation setter therefore calls Refresh on
            // every swap.
            _availableCalculationsView.Filter = GetAvailableCalculations;
        }

        public Boolean IsComputationTypeComboBoxFocused
        {
            get => _isComputationTypeComboBoxFocused;
            set => Set(ref _isComputationTypeComboBoxFocused, value);
        }

        public String CalculationLaborRate
        {
            get => _calculationLaborRate;
            set
            {
                // Acts only when the text really changed and a calculation is present. It compares
                // the numeric rate's text with the constant rate's name, where an empty name
                // counts as null. Parsing runs only when there is no constant, or when the two
                // texts differ.
                if (Set(ref _calculationLaborRate, value) && _calculation != null)
                {
                    var calculationLaborRate = _calculation.LaborRate?.ToString();
                    String constantLaborRate = null;
                    if (_calculation.ConstantLaborRate != null)
                    {
                        constantLaborRate = string.IsNullOrEmpty(_calculation.ConstantLaborRate.Name) ? null : _calculation.ConstantLaborRate.Name;
                    }

                    // Example: with no constant, "12.5" sets LaborRate to 12.5. With constant
                    // "Standard" and no numeric rate, the texts differ, but "Standard" fails to
                    // parse, so LaborRate is left unchanged. Decimal.TryParse uses the current
                    // culture.
                    if (_calculation.ConstantLaborRate == null || calculationLaborRate != constantLaborRate)
                    {
                        if (!String.IsNullOrEmpty(value) && Decimal.TryParse(value, out var calculationLaborRateDecimal))
                        {
                            if (_calculation.LaborRate != calculationLaborRateDecimal)
                            {
                                _calculation.LaborRate = calculationLaborRateDecimal;
                            }
                        }
                    }
                }
            }
        }

        public String CalculationLaborFactor
        {
            get => _calculationLaborFactor;
            set
            {
                // Empty or unparseable text is stored but leaves Factor untouched. Setting null
                // therefore never clears Factor on the calculation.
                if (Set(ref _calculationLaborFactor, value) && _calculation != null && !String.IsNullOrEmpty(value) && Decimal.TryParse(value, out var calculationLaborFactorDecimal))
                {
                    if (_calculation.Factor != calculationLaborFactorDecimal)
                    {
                        _calculation.Factor = calculationLaborFactorDecimal;
                    }
                }
            }
        }

        public Boolean IsShowCondition
        {
            get => _isShowCondition;
            private set => Set(ref _isShowCondition, value);
        }

        public Boolean AreAttributeConditionsEditable
        {
            get => _areAttributeConditionsEditable;
            private set
            {
                // The setter is written by hand so that the five attribute commands refresh their
                // CanExecute state before the view is notified.
                if (value != _areAttributeConditionsEditable)
                {
                    _areAttributeConditionsEditable = value;

                    _addAttributeConditionCommand.RaiseCanExecuteChanged();
                    _addMultipleAttributeConditionCommand.RaiseCanExecuteChanged();
                    _removeAttributeConditionCommand.RaiseCanExecuteChanged();
                    _moveUpAttributeConditionCommand.RaiseCanExecuteChanged();
                    _moveDownAttributeConditionCommand.RaiseCanExecuteChanged();

                    OnPropertyChanged(() => AreAttributeConditionsEditable);
                }
            }
        }

        public Boolean CanShowMultiple
        {
            get => _canShowMultiple;
            private set => Set(ref _canShowMultiple, value);
        }

        public Guid ConfigurationBlockId => _configurationBlockId;

        public IOrganization Organization => _organization;

        public LaborCostCalculation Calculation
        {
            get => _calculation;
            set
            {
                // Assigning the same instance does nothing, so rebinding the same calculation
                // keeps its views and text.
                if (!ReferenceEquals(value, _calculation))
                {
                    // Unhooks the outgoing calculation first, so the changes made below do not
                    // reach Calculation_PropertyChanged.
                    RemovePropertyChangedHandler(_calculation, Calculation_PropertyChanged);

                    if (ConditionsView != null)
                    {
                        var conditions = new List<ConditionBuilder>();

                        foreach (var condition in ConditionsView.Cast<ConditionBuilder>().ToList())
                        {
                            conditions.Add((ConditionBuilder)condition.Clone());
                        }

                        RemoveAllConditions();

                        if (_calculation != null)
                        {
                            _calculation.ConditionsCollection.AddRange(conditions);
                        }
                    }

                    // The filter and the rate, factor and condition state below all depend on the
                    // new value, so it is stored before they run.
                    _calculation = value;

                    _availableCalculationsView.Refresh();
                    OnPropertyChanged(() => Calculation);

                    if (_calculation != null)
                    {
                        // The backing fields are written directly rather than through the setters,
                        // so showing the values does not write parsed numbers back into the
                        // calculation. A constant rate's name takes precedence over a numeric
                        // LaborRate.
                        if (_calculation.ConstantLaborRate != null)
                        {
                            _calculationLaborRate = _calculation.ConstantLaborRate.Name;
                        }
                        else if (_calculation.LaborRate.HasValue)
                        {
                            _calculationLaborRate = _calculation.LaborRate.Value.ToString();
                        }
                        else
                        {
                            _calculationLaborRate = null;
                        }

                        OnPropertyChanged(() => CalculationLaborRate);

                        if (_calculation.Factor.HasValue)
                        {
                            _calculationLaborFactor = _calculation.Factor.Value.ToString();
                        }
                        else
                        {
                            _calculationLaborFactor = null;
                        }

                        OnPropertyChanged(() => CalculationLaborFactor);

                        AddPropertyChangedHandler(_calculation, Calculation_PropertyChanged);

                        // The view wraps the new calculation's Conditions collection, and the area
                        // is shown only if that collection is non-empty.
                        ConditionsView = new ListCollectionView(_calculation.Conditions);

                        IsShowCondition = _calculation?.Conditions.Count > 0;

                        // Must run after _calculation is set, because it reads
                        // _calculation.AttributeConditions and ComponentData.
                        InitializeAttributeConditionsView();
                    }
                    else
                    {
                        // These go through the setters, which raise notifications. With
                        // _calculation now null, the setters do not touch any entity.
                        CalculationLaborFactor = null;
                        CalculationLaborRate = null;
                    }

                    _selectFactorCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ListCollectionView LaborWorkTypes => _laborWorkTypesView;

        public ListCollectionView DistributionTypes => _distributionTypes;

        public ILaborCostCalculationFactorProvider FactorProvider => _factorProvider;

        public ListCollectionView LaborRates => _laborRatesView;

        public ListCollectionView Categories => _categoriesView;

        public ListCollectionView ComponentDetails => _componentDetailsView;

        public ListCollectionView AttributesForConditionsVariableLeft => _attributesForConditionsVariableLeft;

        public ListCollectionView AvailableCalculations => _availableCalculationsView;

        public String[] OpenParentheses => _openParentheses;

        public String[] CloseParentheses => _closeParentheses;

        public ListCollectionView ConditionsView
        {
            get => _conditionsView;
            set => Set(ref _conditionsView, value);
        }

        public ListCollectionView CalculationsConditionsAttributesView => _calculationsConditionsAttributesView;

        public ListCollectionView AttributeConditionsView
        {
            get => _attributeConditionsView;
            set => Set(ref _attributeConditionsView, value);
        }

        public ListCollectionView ValidCriterias => _conditionAllCriteriasView;

        public ListCollectionView EqualOrNotEqualCriterias => _conditionEqualOrNotEqualCriteriasView;

        public ListCollectionView AttributeConditionsVariableRightValues
        {
            get => _attributeConditionsVariableRightValues;
            set => Set(ref _attributeConditionsVariableRightValues, value);
        }

        public ConditionBuilder SelectedAttributeCondition
        {
            get => _selectedAttributeCondition;
            set
            {
                // The handler moves with the selection, so only the selected builder has its
                // VariableRight cleared when its VariableLeft changes.
                if (!ReferenceEquals(_selectedAttributeCondition, value))
                {
                    RemovePropertyChangedHandler(_selectedAttributeCondition, SelectedConditionBuilder_PropertyChanged);
                    _selectedAttributeCondition = value;
                    AddPropertyChangedHandler(_selectedAttributeCondition, SelectedConditionBuilder_PropertyChanged);

                    OnPropertyChanged(() => SelectedAttributeCondition);
                }
            }
        }

        public ConditionBuilder SelectedCalculationCondition
        {
            get => _selectedCalculationCondition;
            set
            {
                if (!ReferenceEquals(_selectedCalculationCondition, value))
                {
                    RemovePropertyChangedHandler(_selectedCalculationCondition, SelectedConditionBuilder_PropertyChanged);
                    _selectedCalculationCondition = value;
                    AddPropertyChangedHandler(_selectedCalculationCondition, SelectedConditionBuilder_PropertyChanged);

                    OnPropertyChanged(() => SelectedCalculationCondition);
                }
            }
        }

        public CostProductCategoryEnum ProductCategory => _productCategory;

        public ICommand AddConditionCommand => _addConditionCommand;

        public ICommand RemoveConditionCommand => _removeConditionCommand;

        public ICommand MoveUpConditionCommand => _moveUpConditionCommand;

        public ICommand MoveDownConditionCommand => _moveDownConditionCommand;

        public ICommand AddConditionsCommand => _addConditionsCommand;

        public ICommand RemoveConditionsCommand => _removeConditionsCommand;

        public ICommand AddAttributeConditionCommand => _addAttributeConditionCommand;

        public ICommand AddMultipleAttributeConditionCommand => _addMultipleAttributeConditionCommand;

        public ICommand RemoveAttributeConditionCommand => _removeAttributeConditionCommand;

        public ICommand MoveUpAttributeConditionCommand => _moveUpAttributeConditionCommand;

        public ICommand MoveDownAttributeConditionCommand => _moveDownAttributeConditionCommand;

        public ICommand SelectFactorCommand => _selectFactorCommand;

        public LaborCostCategory SelectedCategory => _laborCostCategory;

        /// <summary>
        /// Detaches the three handlers. AddAllPropertyChangedHandlers re-attaches them, and calling
        /// it twice without a removal in between subscribes each handler twice.
        /// </summary>
        public void Cleanup()
        {
            RemoveAllPropertyChangedHandlers();
        }

        public void RemoveAllPropertyChangedHandlers()
        {
            RemovePropertyChangedHandler(_selectedAttributeCondition, SelectedConditionBuilder_PropertyChanged);
            RemovePropertyChangedHandler(_selectedCalculationCondition, SelectedConditionBuilder_PropertyChanged);
            RemovePropertyChangedHandler(_calculation, Calculation_PropertyChanged);
        }

        public void AddAllPropertyChangedHandlers()
        {
            AddPropertyChangedHandler(_selectedAttributeCondition, SelectedConditionBuilder_PropertyChanged);
            AddPropertyChangedHandler(_selectedCalculationCondition, SelectedConditionBuilder_PropertyChanged);
            AddPropertyChangedHandler(_calculation, Calculation_PropertyChanged);
        }

        /// <summary>
        /// Keeps a calculation only if its ItemOrder is smaller than the current one's. Example:
        /// when the current order is 3, orders 1 and 2 pass and 3 and 5 are hidden. With no current
        /// calculation, or for items of another type, everything passes.
        /// </summary>
        private Boolean GetAvailableCalculations(Object obj)
        {
            var calculation = obj as LaborCostCalculation;
            var result = true;

            if (_calculation != null && calculation != null)
            {
                result = calculation.ItemOrder < _calculation.ItemOrder;
            }

            return result;
        }

        private void RemoveAllConditions()
        {
            // The view is copied with ToList first, because each removal changes the underlying
            // conditions collection during the loop. This requires ConditionsView to be non-null.
            foreach (var condition in ConditionsView.Cast<ConditionBuilder>().ToList())
            {
                RemoveCondition(condition);
            }

            IsShowCondition = false;
        }

        private void RemoveCondition(ConditionBuilder condition)
        {
            if (condition != null)
            {
                // The condition leaves the calculation through the service, and its validation
                // rules are then dropped so that removed rows raise no errors.
                _laborCostCategoryService.RemoveCondition(_calculation, condition);
                RemoveAllValidators(condition);
            }
        }

        private void RemoveAllValidators(ConditionBuilder condition)
        {
            // Rules are keyed by "ConditionBuilder." plus the property name, for example
            // "ConditionBuilder.VariableLeft". Six properties are cleared.
            Validator.RemoveAllRules(condition, nameof(ConditionBuilder) + "." + nameof(condition.VariableLeft));
            Validator.RemoveAllRules(condition, nameof(ConditionBuilder) + "." + nameof(condition.VariableLeftType));
            Validator.RemoveAllRules(condition, nameof(ConditionBuilder) + "." + nameof(condition.VariableRight));
            Validator.RemoveAllRules(condition, nameof(ConditionBuilder) + "." + nameof(condition.ParenthesisLeft));
            Validator.RemoveAllRules(condition, nameof(ConditionBuilder) + "." + nameof(condition.ParenthesisRight));
            Validator.RemoveAllRules(condition, nameof(ConditionBuilder) + "." + nameof(condition.Operand));
        }

        private void MoveUpCondition(ConditionBuilder condition)
        {
            // IndexOf returns -1 for an item that is not in the view. The check index > 0 skips
            // that case as well as the first row. Example: a condition at index 2 moves to index
            // 1, and Refresh re-reads the source order.
            var index = ConditionsView.IndexOf(condition);
            if (condition != null && index > 0)
            {
                _laborCostCategoryService.MoveConditionInCalculation(_calculation, condition, index - 1);
                ConditionsView.Refresh();
            }
        }

        private void MoveDownCondition(ConditionBuilder condition)
        {
            var index = ConditionsView.IndexOf(condition);
            // The check keeps the last row in place. Otherwise the condition moves one position
            // down.
            if (condition != null && index < ConditionsView.Count - 1)
            {
                _laborCostCategoryService.MoveConditionInCalculation(_calculation, condition, index + 1);
                ConditionsView.Refresh();
            }
        }

        private void RemoveAttributeCondition(ConditionBuilder condition)
        {
            if (condition != null)
            {
                _laborCostCategoryService.RemoveAttributeCondition(_calculation, condition);
                RemoveAllValidators(condition);
            }
        }

        /// <summary>
        /// Creates a condition through the service, then makes the last row of the attribute view
        /// current.
        /// </summary>
        private void OnAddAttributeCondition()
        {
            _laborCostCategoryService.AddNewAttributeCondition(_calculation);

            AttributeConditionsView.MoveCurrentToLast();
        }

        private void OnAddMultipleAttributeCondition()
        {
            // The mapping is recomputed before the dialog opens, so the dialog receives the
            // material attribute for the current component data.
            _materialMapping = InitializeMaterialMapping();

            _materialsLaborCostConfigurationService.ShowAddMultipleAttributeConditionDialog(_laborCostCategory, _calculation, _materialMapping);

            //If AttributeConditions are populated, we need to initialize AttributeConditionsView
            InitializeAttributeConditionsView();
        }

        private void OnSelectFactor()
        {
            // The dialog gets the filtered calculations view, so only earlier calculations are
            // offered as factors.
            var result = _materialsLaborCostConfigurationService.ShowSelectFactorDialog(_calculation, _factorProvider, _availableCalculationsView, _calculationsConditionsAttributesView);

            // Applies the result only when it is accepted, a factor was picked, and its id differs
            // from the current FactorId, or no FactorId was set. FactorType is set before
            // FactorId, and then FactorChanged is raised. Picking the same factor again raises
            // nothing.
            if (result.HasAcceptedChanges && result.Factor != null)
            {
                var newFactorId = result.Factor.Id;
                if (!_calculation.FactorId.HasValue || _calculation.FactorId != newFactorId)
                {
                    _calculation.FactorType = result.FactorType;
                    _calculation.FactorId = newFactorId;
                    FactorChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private Boolean CanSelectFactor()
        {
            return _calculation != null;
        }

        private void MoveUpAttributeCondition(ConditionBuilder condition)
        {
            // The index comes from the attribute view, and the move goes through
            // MoveConditionInCalculation with index - 1.
            var index = _attributeConditionsView.IndexOf(condition);

            if (condition != null && index > 0)
            {
                _laborCostCategoryService.MoveConditionInCalculation(_calculation, condition, index - 1);
                _attributeConditionsView.Refresh();
            }
        }

        private void ComputationTypeChanged(LaborCostCalculation calculation)
        {
            var incrementByOneValue = 1;
            if (calculation == null)
            {
                return;
            }
            // Triggered when ComponentDataOutputType changes. For Factor, Factor is set to 1 only
            // when no FactorId exists, and LaborRate is cleared. For WorkUnit, LaborRate becomes 0
            // (new Decimal()) and the constant rate is cleared. Any other type clears LaborRate.
            var computationType = _calculation.ComponentDataOutputType;
            switch (computationType)
            {
                case CalculationType.Factor:
                    if (!calculation.FactorId.HasValue)
                    {
                        calculation.Factor = incrementByOneValue;
                    }

                    calculation.LaborRate = null;
                    break;
                case CalculationType.WorkUnit:
                    calculation.LaborRate = new Decimal();
                    calculation.ConstantLaborRate = null;
                    break;
                default:
                    calculation.LaborRate = null;
                    break;
            }
        }

        private void MoveDownAttributeCondition(ConditionBuilder condition)
        {
            // Mirrors the move-up logic: the last row stays in place, and any other row moves to
            // index + 1 in the calculation.
            var index = _attributeConditionsView.IndexOf(condition);

            if (condition != null && index < _attributeConditionsView.Count - 1)
            {
                _laborCostCategoryService.MoveConditionInCalculation(_calculation, condition, index + 1);
                _attributeConditionsView.Refresh();
            }
        }

        /// <summary>
        /// Runs when a calculation is bound and after the add-multiple dialog. It rebuilds the
        /// attribute view, the left-attribute list and the material mapping from the current
        /// ComponentData.
        /// </summary>
        private void InitializeAttributeConditionsView()
        {
            AttributeConditionsView = new ListCollectionView(_calculation.AttributeConditions);

            _materialMapping = InitializeMaterialMapping();

            var componentData = _calculation.ComponentData as ComponentDetailMapping;
            if (componentData != null && componentData.HasCondition)
            {
                // CanShowMultiple needs both the pieces attribute and a material mapping. Any
                // other component data that has a condition unlocks attribute editing.
                CanShowMultiple = componentData.Name == Resource.Attribute_Pieces && _materialMapping != null;
                if (componentData.Name.Equals(_jointChange))
                {
                    PopulateConditions(false);
                }
                else
                {
                    AreAttributeConditionsEditable = true;
                }
            }
            else
            {
                // The left list and the selection are cleared when the component data has no
                // condition. Editability is left as it was.
                _attributesForConditionsVariableLeft = null;
                SelectedAttributeCondition = null;
                CanShowMultiple = false;
            }
        }

        private ComponentDetailMapping InitializeMaterialMapping()
        {
            // Besides returning the mapping, this also rebuilds
            // _attributesForConditionsVariableLeft. The list is sorted with ComponentDetailSorter
            // and limited to the product category. ConditionName is used when set, and Name
            // otherwise.
            var componentData = _calculation.ComponentData as ComponentDetailMapping;

            _materialMapping = null;
            if (componentData != null && componentData.HasCondition)
            {
                var componentDetailSorter = new ComponentDetailSorter();
                var materialConditionAttributes = ComponentDetailMappingHelper.GetConditionAttributes(componentData.ConditionName ?? componentData.Name).Where(m => ComponentDetailMappingHelper.BelongsToCategory(m, _productCategory)).ToList();
                materialConditionAttributes.Sort(componentDetailSorter);

                _attributesForConditionsVariableLeft = new ListCollectionView(materialConditionAttributes);

                _materialMapping = materialConditionAttributes.FirstOrDefault(m => m.Name == Resource.Attributes_Material);
            }

            return _materialMapping;
        }

        private void Calculation_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (_calculation == null)
            {
                return;
            }

            // Three cases are handled. New component data resets the attribute conditions. A new
            // output type adjusts rate and factor. Switching the level to CostCategory forces
            // fixed defaults and removes all conditions.
            if (e.PropertyName == LaborCostCalculation.ComponentDataPropertyName)
            {
                ResetAttributeConditions(_calculation);
            }
            else if (e.PropertyName == LaborCostCalculation.ComponentDataOutputTypePropertyName)
            {
                ComputationTypeChanged(_calculation);
            }
            else if (e.PropertyName == LaborCostCalculation.CalculationLevelPropertyName && _calculation.CalculationLevel == CalculationLevel.CostCategory)
            {
                // The component data and the distribution are taken from
                // ApplicationModel.ComponentDetails by the two fixed ids. First throws if either
                // id is missing.
                _calculation.ComponentDataType = ComponentDataType.ProductItemAttribute;
                _calculation.FactorOperator = OperatorType.Multiply;
                var componentDataList = new List<ComponentDetailMapping>(ApplicationModel.ComponentDetails);
                _calculation.ComponentData = componentDataList.First(x => x.Id == _uniquePiecesGuid);
                _calculation.Distribution = componentDataList.First(x => x.Id == _nominalVolumeGuid);
                RemoveAllConditions();
                IsShowCondition = false;
            }
        }

        private void SelectedConditionBuilder_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is ConditionBuilder conditionBuilder))
            {
                return;
            }

            // A right-hand value chosen for the previous left attribute does not carry over to the
            // new one.
            if (e.PropertyName == nameof(ConditionBuilder.VariableLeft))
            {
                conditionBuilder.VariableRight = null;
            }
        }

        private void PopulateListOfFacilities(IOrganization org, List<Guid> list)
        {
            // Depth-first walk that includes the root when it is a facility. Example: a root that
            // is not a facility with two facility children yields both child ids, in child order.
            if (org.IsFacility)
            {
                list.Add(org.Id);
            }

            foreach (IOrganization child in org.ChildOrganizations)
            {
                PopulateListOfFacilities(child, list);
            }
        }

        private void ResetAttributeConditions(LaborCostCalculation calculation)
        {
            var componentData = calculation.ComponentData as ComponentDetailMapping;

            // All attribute conditions are removed and editing is unlocked before rebuilding. This
            // list is not sorted, and CanShowMultiple here does not require a material mapping.
            _laborCostCategoryService.RemoveAllAttributeConditions(_calculation);
            AreAttributeConditionsEditable = true;
            if (componentData != null && componentData.HasCondition)
            {
                AttributeConditionsView = new ListCollectionView(calculation.AttributeConditions);
                _attributesForConditionsVariableLeft = new ListCollectionView(ComponentDetailMappingHelper.GetConditionAttributes(componentData.ConditionName ?? componentData.Name).Where(m => ComponentDetailMappingHelper.BelongsToCategory(m, _productCategory)).ToList());
                CanShowMultiple = componentData.Name == Resource.Attribute_Pieces;
                // Both pre-fill checks can run. The second adds only attributes still missing, so
                // when both match, the values written first are kept.
                if (componentData.Name.Equals(_jointChange))
                {
                    PopulateConditions(false);
                }

                if (componentData.ConditionName != null && componentData.ConditionName.Equals(_getIncludeEndVerticals))
                {
                    PopulateConditions(true);
                }
            }
            else
            {
                CanShowMultiple = false;
            }
        }

        private void PopulateConditions(Boolean defaultValue = true, Boolean areConditionsEditable = false)
        {
            // Only attributes without an existing condition, matched by VariableLeftID, are added.
            // The code treats the last AttributeConditions entry as the one just created. Boolean
            // attributes get defaultValue as "True" or "False". Example: with A Boolean and
            // already present and B a string, only B is added, with no right value.
            foreach (var conditionAttribute in _attributesForConditionsVariableLeft.OfType<ComponentDetailMapping>().Where(c => !_calculation.AttributeConditions.Any(a => a.VariableLeftID == c.Id)))
            {
                _laborCostCategoryService.AddNewAttributeCondition(_calculation);
                _calculation.AttributeConditions.Last().VariableLeft = conditionAttribute;

                if (conditionAttribute.OutputDataType == typeof(Boolean).FullName)
                {
                    _calculation.AttributeConditions.Last().VariableRight = defaultValue.ToString();
                }
            }

            // With the default argument this locks editing, which disables the five attribute
            // commands.
            AreAttributeConditionsEditable = areConditionsEditable;
        }

        /// <summary>
        /// Null is ignored, so callers can pass an empty selection or a missing calculation.
        /// </summary>
        private void AddPropertyChangedHandler(BaseEntity entity, PropertyChangedEventHandler handler)
        {
            if (entity != null)
            {
                entity.PropertyChanged += handler;
            }
        }

        private void RemovePropertyChangedHandler(BaseEntity entity, PropertyChangedEventHandler handler)
        {
            if (entity != null)
            {
                entity.PropertyChanged -= handler;
            }
        }
    }
}
