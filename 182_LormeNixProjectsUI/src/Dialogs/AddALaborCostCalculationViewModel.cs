/*
 * Drives a dialog that fills in a labor cost calculation and attaches it to a labor cost category.
 * Initialize must be called after construction. It resolves the category, using the home
 * facility's configuration block when none is passed. It then loads the component-data list for
 * the calculation's component data type, the enum pickers and, when a category exists, the
 * constant and work type lists. The commands push picker changes into the calculation and reload
 * the component list when its type changes. OK validates, attaches the calculation, applies the
 * chosen condition mode and closes with true; cancel just closes.
 */
using Prism.Commands;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Settings.LogicalModel;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Projects.UI.Dialogs
{
    public sealed class AddALaborCostCalculationViewModel : EmptyViewModel
    {
        /// <summary>
        /// Supplies the component-data lists for the calculation and category types.
        /// </summary>
        private readonly MaterialsLaborCostingConfigurationService _materialsLaborCostingConfigurationService;

        public AddALaborCostCalculationViewModel(MaterialsLaborCostingConfigurationService materialsLaborCostingConfigurationService)
        {
            _materialsLaborCostingConfigurationService = materialsLaborCostingConfigurationService;

            // The parameter of the type-changed command is ignored; the OK and cancel commands
            // both end in a close request.
            ComponentDataChangedCommand = new DelegateCommand<object>(OnComponentDataChanged);
            ComponentDataTypeChangedCommand = new DelegateCommand<object>(OnComponentDataTypeChanged);
            OKCommand = new DelegateCommand<object>(OnSaveChanges);
            CancelCommand = new DelegateCommand<object>(OnCancelChanges);

        }

        private Visibility _visibilityOfControl = Visibility.Collapsed;
        public Visibility VisibilityOfControl
        {
            get
            {
                return _visibilityOfControl;
            }
            set
            {
                if (_visibilityOfControl != value)
                {
                    _visibilityOfControl = value;
                    OnPropertyChanged("VisibilityOfControl");
                }
            }
        }
        /// <summary>
        /// Resolved once per instance and used only to find the home facility when no category is
        /// passed to Initialize.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>();

        /// <summary>
        /// Set by Initialize from the existing conditions and read by OnSaveChanges. The setter
        /// raises no notice, so Initialize raises one itself.
        /// </summary>
        public ConditionEnum Condition { get; set; }

        public LaborCostCategory LaborCostCategory { get; private set; }

        private LaborCostCalculation _laborCostCalculation;
        public LaborCostCalculation LaborCostCalculation
        {
            get
            {
                return _laborCostCalculation;
            }
            private set
            {
                _laborCostCalculation = value;
            }
        }
        public ListCollectionView ComponentDataView { get; private set; }

        public ListCollectionView LaborWorkTypesView { get; private set; }

        public IList ComponentDataTypeView { get; private set; }

        public IList<Administration.BusinessEntities.OperationsCostsManagement.Constant> FactorsView { get; private set; }

        public IList<Administration.BusinessEntities.OperationsCostsManagement.Constant> LaborRatesView { get; private set; }

        public IList CalculationTypeView { get; private set; }

        public IList ConditionView { get; private set; }

        public IList CostLevelView { get; private set; }

        public DelegateCommand<object> ComponentDataChangedCommand { get; private set; }
        public DelegateCommand<object> ComponentDataTypeChangedCommand { get; private set; }
        public DelegateCommand<object> OKCommand { get; private set; }
        public DelegateCommand<object> CancelCommand { get; private set; }

        /// <summary>
        /// For callers without a category, which makes Initialize look one up from the home
        /// facility.
        /// </summary>
        public void Initialize(LaborCostCalculation calculation)
        {
            Initialize(calculation, null);
        }

        /// <summary>
        /// The category must be resolved before GetComponentData, which returns without loading
        /// anything when it is null. Of the lists set here, only ComponentDataView raises a change
        /// notice.
        /// </summary>
        public void Initialize(LaborCostCalculation calculation, LaborCostCategory laborCostCategory)
        {
            _laborCostCalculation = calculation;
            LaborCostCategory = laborCostCategory;
            if (laborCostCategory == null)
            {
                GetLaborCostCategory();
            }
            GetComponentData();

            CalculationTypeView = System.Enum.GetValues(typeof(CalculationType));
            // Every call resets the calculation type to count based, whatever the passed
            // calculation held.
            _laborCostCalculation.CalculationType = CalculationType.CountBased;

            ConditionView = System.Enum.GetValues(typeof(ConditionEnum));
            CostLevelView = System.Enum.GetValues(typeof(CostLevel));

            // If no category could be resolved, the factor, rate and work type lists stay null.
            if (LaborCostCategory != null)
            {
                // One cloned constant list backs both the factor and the labor rate pickers.
                var factorAndRates = ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Administration.BusinessEntities.OperationsCostsManagement.Constant>().GetClonedConstants();
                FactorsView = factorAndRates;
                LaborRatesView = factorAndRates;

                var laborWorkTypes = new List<LaborWorkType>();
                // GetByParent fills the passed list with the work types under the category's
                // configuration block.
                ManagerBCMapper.Instance.GetManagerBC<LaborWorkTypeManagerBC, LaborWorkType>().GetByParent((BaseEntity)LaborCostCategory.ConfigurationBlock, laborWorkTypes);
                LaborWorkTypesView = new ListCollectionView(laborWorkTypes);
            }

            // No existing conditions maps to AlwaysFalse, and any existing ones map to Custom; for
            // example, two conditions give Custom. AlwaysTrue is never picked here.
            Condition = LaborCostCalculation.Conditions.Count == 0 ? ConditionEnum.AlwaysFalse : ConditionEnum.Custom;
            OnPropertyChanged("Condition");
        }

        /// <summary>
        /// Builds a new category under the configuration block of the home facility. If the BC
        /// lookup does not yield a LaborCostCategoryBC, the cast gives null and the category stays
        /// null.
        /// </summary>
        private void GetLaborCostCategory()
        {
            var laborCostCategoryBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(LaborCostCategory).Name) as LaborCostCategoryBC;

            var configurationBlockManagerBC = new LormeNix.Common.ConfigurationBlockComponent.Logic.ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
            if (laborCostCategoryBC != null && configurationBlockManagerBC != null)
            {
                var facility = _facilityManagerBC.GetHomeFacility();
                var laborCostCategoryConfigurationBlock = configurationBlockManagerBC.GetBlock<LaborCostCategoryConfigurationBlockElement>(facility);

                LaborCostCategory = (LaborCostCategory)laborCostCategoryBC.CreateEntityByParent((BaseEntity)laborCostCategoryConfigurationBlock);
            }
        }

        /// <summary>
        /// Chooses the list by component data type and then moves its current item to the
        /// calculation's existing component data. For any other type value, the previous list is
        /// kept. The change notice is raised even when the early return is not taken and nothing
        /// was reassigned.
        /// </summary>
        private void GetComponentData()
        {
            if (_laborCostCalculation == null || LaborCostCategory == null)
            {
                return;
            }

            switch (_laborCostCalculation.ComponentDataType)
            {
                case ComponentDataType.LaborCostCalculation:
                    ComponentDataView = _materialsLaborCostingConfigurationService.GetLaborCostCalculations(LaborCostCategory, _laborCostCalculation);
                    break;
                case ComponentDataType.LaborCostCategory:
                    ComponentDataView = _materialsLaborCostingConfigurationService.GetLaborCostCategories(LaborCostCategory.ConfigurationBlock);
                    break;
                case ComponentDataType.Detail:
                    ComponentDataView = new ListCollectionView(ApplicationModel.ComponentDetails);
                    break;
            }
            if(ComponentDataView != null)
                ComponentDataView.MoveCurrentTo(LaborCostCalculation.ComponentData);
            OnPropertyChanged("ComponentDataView");
        }

        private void OnComponentDataChanged(object parameter)
        {
            // Writes the picked item into the calculation at once, so the edit is already in place
            // before OK is pressed.
            Administration.BusinessLogic.MaterialsLaborCostingConfiguration.LaborCostCalculationBC.UpdateComponentData(_laborCostCalculation, parameter);
        }

        private void OnComponentDataTypeChanged(object parameter)
        {
            // The list is rebuilt from the calculation's ComponentDataType, so the binding must
            // already have stored the new type there.
            GetComponentData();
        }
        /// <summary>
        /// Checks run in order and stop at the first failure with a single message box. Factor
        /// passes when either a factor id or a literal factor is set, and the rate passes when
        /// either a constant rate or a literal rate is set. Detail types need a detail mapping
        /// instead of component data.
        /// </summary>
        private bool Validate()
        {
            if (string.IsNullOrEmpty(_laborCostCalculation.Name))
            {
                MessageBox.Show("Labor Cost Calculation Name cannot be empty", Resource.Application_Title);
                return false;
            }
            else if(!_laborCostCalculation.FactorId.HasValue && !_laborCostCalculation.Factor.HasValue)
            {
                MessageBox.Show("Factor cannot be null", Resource.Application_Title);
                return false;
            }
            else if(_laborCostCalculation.ConstantLaborRate == null && !_laborCostCalculation.LaborRate.HasValue)
            {
                MessageBox.Show("LaborRate cannot be null", Resource.Application_Title);
                return false;
            }
            else if(_laborCostCalculation.LaborWorkType == null)
            {
                MessageBox.Show("LaborWorkType cannot be null", Resource.Application_Title);
                return false;
            }
            else if(_laborCostCalculation.ComponentDataType != ComponentDataType.Detail && _laborCostCalculation.ComponentData == null)
            {
                MessageBox.Show("Attribute cannot be null", Resource.Application_Title);
                return false;
            }
            else if (_laborCostCalculation.ComponentDataType == ComponentDataType.Detail && _laborCostCalculation.ComponentDetailMapping == null)
            {
                MessageBox.Show("Component Detail cannot be null.", Resource.Application_Title);
                return false;
            }
            return true;
        }

        private void OnSaveChanges(object parameter)
        {
            // Invalid input leaves the dialog open with nothing attached.
            if (!Validate())
            {
                return;
            }

            if (LaborCostCategory != null)
            {
                // Without a category, the calculation is not attached to any category, but the
                // condition mode is still applied.
                Administration.BusinessLogic.MaterialsLaborCostingConfiguration.LaborCostCategoryBC.AddCalculation(LaborCostCategory, LaborCostCalculation);
            }

            // Always false adds a default condition. Always true removes every condition, working
            // backwards so that removing items does not shift the indexes still to be visited.
            // Custom keeps the calculation's own conditions.
            if (Condition == ConditionEnum.AlwaysFalse)
            {
                Administration.BusinessLogic.MaterialsLaborCostingConfiguration.LaborCostCalculationBC.AddCondition(LaborCostCalculation, new ConditionBuilder());
            }
            else if (Condition == ConditionEnum.AlwaysTrue)
            {
                for (var i = LaborCostCalculation.Conditions.Count - 1; i >= 0; i--)
                {
                    Administration.BusinessLogic.MaterialsLaborCostingConfiguration.LaborCostCalculationBC.RemoveCondition(LaborCostCalculation, LaborCostCalculation.Conditions[i]);
                }
            }

            // True tells the caller the dialog was confirmed.
            OnRequestClose(true);
        }

        private void OnCancelChanges(object parameter)
        {
            // Closes without an argument; nothing already written into the calculation is reverted
            // here.
            OnRequestClose();
        }
    }
}
