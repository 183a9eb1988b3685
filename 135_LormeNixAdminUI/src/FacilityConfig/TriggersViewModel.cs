/*
 * Backs the facility trigger-configuration screen. It loads clones of the facility's trigger
 * configurations and lets the user pick one and choose its action type, which decides the action
 * object the configuration carries. It also keeps an editable list of display triggers that DoSave
 * writes back into the configuration's ID lists. The constructor fills every lookup list (schemes,
 * rate groups, statuses, business levels, plugin actions) before the first selection, because the
 * selection setter cascades through SelectedActionType into those lists. NewTriggerConfiguration
 * enters Edit mode, where discard and delete only drop the configuration locally and the action,
 * context and message-type setters ask before clearing triggers.
 * _currentlySelectedTriggerConfiguration holds the last accepted selection so SelectionChanged can
 * roll the list back when the user keeps pending edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ActiproSoftware.Windows.Extensions;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Configuration;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Materials.ModelAccess;
using LormeNix.Reporting.UI.SelectionAPI;
using Prism.Commands;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class TriggersViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        /// <summary>
        /// File-name pattern handed to TypeSearcher both for the application folder and for the
        /// remote folder when GetExternalActions looks for assemblies containing IExternalAction
        /// implementations.
        /// </summary>
        private static readonly List<string> _externalAssemblies = new List<string> { "*.LormeNixExternal.dll" };
        /// <summary>
        /// Read once, when the type initializes: the name of the current configuration section in
        /// the INI data, used as the section for the remote-folder lookup below.
        /// </summary>
        private static readonly string _currentConfiguration = ConfigLibrary.ReadLormenixINIConfigData("Configuration", "Current");
        /// <summary>
        /// Folder stored under the current section's Remote Assemblies key; GetExternalActions
        /// scans it only when the value is non-empty and the directory exists on disk.
        /// </summary>
        private static readonly string _remoteAssembliesLocation = ConfigLibrary.ReadLormenixINIConfigData(_currentConfiguration, "Remote Assemblies");

        private readonly IAdminController _controller;
        private readonly ICalendarManagerBC _calendarManagerBC;
        private readonly ITriggerConfigurationManagerBC _triggerConfigurationManagerBC;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly MaterialsLaborCostingConfigurationService _materialsLaborCostingConfigurationService;
        private readonly MaterialService _materialService;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly IAdminDialogService _adminDialogService;

        /// <summary>
        /// Tracking point definition groups filled from ApplicationModel by
        /// CloningHelper.CopyListElements in the constructor. Every DisplayTrackingPointTrigger is
        /// built over this list, and PopulateTriggers resolves stored tracking point IDs against
        /// it, dropping IDs it cannot find.
        /// </summary>
        private readonly List<TrackingPointDefinitionGroup> _clonedGroups = new List<TrackingPointDefinitionGroup>();
        private readonly DelegateCommand _newTriggerConfigurationCommand;
        private readonly DelegateCommand<ProductionTriggerType?> _addTriggersCommand;
        private readonly DelegateCommand<DisplayChildTypeTemplate> _processChildTypeTemplateCommand;
        private readonly DelegateCommand _removeTriggerCommand;
        private readonly DelegateCommand _selectionChangedCommand;
        private readonly DelegateCommand _selectOutputSchemeCommand;
        private readonly DelegateCommand _launchCredentialsManagerCommand;
        private readonly DelegateCommand _validateCommand;
        /// <summary>
        /// Action types offered to the view. NotifyUsers is left out when no external product was
        /// listed. NewTriggerConfiguration removes CommunicateWithProduction when that feature is
        /// unavailable, and PopulateTriggers adds it back when a configuration already using it is
        /// shown.
        /// </summary>
        private readonly IList<ActionType> _actionTypes = new List<ActionType>();
        private readonly IList<ProductionMessageContext> _messageContexts = new List<ProductionMessageContext>();
        private readonly IList<ProductionMessageType> _messageTypes = new List<ProductionMessageType>();
        /// <summary>
        /// Business levels offered to tracking point rows for Report, NotifyUsers and None actions;
        /// Recost uses the recostable list and CommunicateWithProduction the production list, in
        /// both AddTriggers and PopulateTriggers.
        /// </summary>
        private readonly IList<BusinessObjectType> _allBusinessLevels;
        private readonly IList<BusinessObjectType> _recostableBusinessLevels;
        private readonly IList<BusinessObjectType> _externalBusinessLevels;
        /// <summary>
        /// Starts with four levels, but InitializeChildTemplatesView clears and refills it for
        /// production communication so it holds at most the one level matching the selected
        /// context; its first entry then picks the calendars loaded into _calendarUnits.
        /// </summary>
        private readonly IList<BusinessObjectType> _productionBusinessLevels;
        /// <summary>
        /// Snapshot of all audit configurations taken at construction; PopulateTriggers maps stored
        /// audit trigger IDs to these entries and DoSave searches them for companion properties.
        /// </summary>
        private readonly IList<AuditConfigurationInfo> _auditConfigurations;
        /// <summary>
        /// Mirror of the production action's context and message type; their setters write through
        /// to the selected configuration and drive the child-template filter.
        /// </summary>
        private ProductionMessageContext _selectedBusinessObjectType;
        private ProductionMessageType _selectedMessageType;
        /// <summary>
        /// Holds the results of Clone() on each configuration returned by the manager; Refresh
        /// rebuilds the list through the controller and NewTriggerConfiguration appends unsaved
        /// ones.
        /// </summary>
        private readonly ObservableCollection<TriggerConfiguration> _triggerConfigurations = new ObservableCollection<TriggerConfiguration>();
        private readonly ListCollectionView _businessObjectsView;
        private readonly CalendarService _calendarService;
        private readonly IList<LaborCostScheme> _laborCostSchemes = new List<LaborCostScheme>();
        private readonly IList<MaterialCostSchemeHandle> _materialCostSchemes = new List<MaterialCostSchemeHandle>();
        private readonly ObservableCollection<IdValuePair> _taxRateGroups = new ObservableCollection<IdValuePair>();
        private readonly ObservableCollection<IdValuePair> _discountRateGroups = new ObservableCollection<IdValuePair>();
        private readonly ObservableCollection<IdValuePair> _markupRateGroups = new ObservableCollection<IdValuePair>();
        private readonly ObservableCollection<IdValuePair> _costWastageSchemes = new ObservableCollection<IdValuePair>();
        private readonly ObservableCollection<IdValuePair> _lengthRoundingWastageSchemes = new ObservableCollection<IdValuePair>();
        private readonly ObservableCollection<IdValuePair> _quantityRoundingWastageSchemes = new ObservableCollection<IdValuePair>();
        private readonly ICommonDialogService _commonDialogService;
        /// <summary>
        /// The configuration last accepted by SelectionChanged, NewTriggerConfiguration or
        /// RemoveTriggerConfiguration; SelectionChanged compares it with the list's current
        /// selection to decide whether pending changes must be settled first.
        /// </summary>
        private TriggerConfiguration _selectedTriggerConfiguration;
        private TriggerConfiguration _currentlySelectedTriggerConfiguration;
        /// <summary>
        /// Editable rows for the selected configuration. They are not bound to the model:
        /// PopulateTriggers builds them from the configuration's ID lists and DoSave writes them
        /// back, so the ID lists only reflect edits after a save.
        /// </summary>
        private readonly ObservableCollection<DisplayTrigger> _triggers = new ObservableCollection<DisplayTrigger>();
        private DisplayTrigger _selectedTrigger;
        private bool _isNameTextBoxFocused;
        /// <summary>
        /// These three flags are cleared at the start of every SelectedActionType write and set
        /// again only in its CommunicateWithProduction branch.
        /// </summary>
        private bool _isSchedulingUnitTriggerValid;
        private bool _isGroupTypeTriggerValid;
        private bool _isStructureCategoryTriggerValid;
        /// <summary>
        /// Controls whether the mapped-calendars-only option is available; derived from
        /// MessageOptions flags by SelectedActionType, ProcessChildTypeOptions and
        /// InitializeChildTemplatesView.
        /// </summary>
        private bool _isMappedCalendarsOnlyOptionValid;
        /// <summary>
        /// Fixed at construction: true only when production communication is not suppressed for the
        /// facility and the system setting shows all of its options.
        /// </summary>
        private bool _isCommunicateWithProductionValid;
        /// <summary>
        /// The six child-type rows rebuilt by InitializeChildTemplatesView; its default collection
        /// view, kept in _levelChildTypeTemplate, is filtered by IsChildTemplateShown.
        /// </summary>
        private readonly EntityCollection<DisplayChildTypeTemplate> _selectedLevelChildTypeTemplate = new EntityCollection<DisplayChildTypeTemplate>();
        private ListCollectionView _levelChildTypeTemplate;
        private bool _isChildTypeAvailable;
        /// <summary>
        /// Product chosen for an external action; compared by its Guid only, and a pair with a null
        /// name and an empty ID stands for no product.
        /// </summary>
        private KeyValuePair<string, Guid> _selectedExternalProduct;
        private List<IExternalAction> _productsExternalActions;
        private IExternalAction _selectedExternalAction;
        /// <summary>
        /// Only active transaction statuses from the facility's OT status block; shared by every OT
        /// status row as its choice list.
        /// </summary>
        private readonly ObservableCollection<TransactionStatusIdValuePair> _oTStatuses = new ObservableCollection<TransactionStatusIdValuePair>();
        /// <summary>
        /// Refilled from delivery or production group types depending on the production context, by
        /// PopulateTriggers and InitializeChildTemplatesView; group type rows share this
        /// collection.
        /// </summary>
        private readonly ObservableCollection<ApplicationSelectionListItem> _groupTypes = new ObservableCollection<ApplicationSelectionListItem>();
        private readonly ObservableCollection<ApplicationSelectionListItem> _deliveryGroupTypes = new ObservableCollection<ApplicationSelectionListItem>();
        private readonly ObservableCollection<ApplicationSelectionListItem> _productionGroupTypes = new ObservableCollection<ApplicationSelectionListItem>();
        private readonly ObservableCollection<ApplicationSelectionListItem> _structureCategories = new ObservableCollection<ApplicationSelectionListItem>();
        /// <summary>
        /// Calendars for the current production context, reloaded by PopulateTriggers and
        /// InitializeChildTemplatesView; scheduling-unit rows share this collection.
        /// </summary>
        private readonly ObservableCollection<CalendarModel> _calendarUnits = new ObservableCollection<CalendarModel>();
        /// <summary>
        /// Facility employees, skills and job titles loaded once in the constructor for the
        /// user-notification settings.
        /// </summary>
        public ObservableCollection<Employee> Employees { get; } = new ObservableCollection<Employee>();
        public ObservableCollection<ApplicationSelectionListItem> JobTitles { get; } = new ObservableCollection<ApplicationSelectionListItem>();
        public ObservableCollection<ApplicationSelectionListItem> Skills { get; } = new ObservableCollection<ApplicationSelectionListItem>();

        private readonly bool _isRemoteTriggerMapped = _remoteAssembliesLocation != string.Empty;
        private List<KeyValuePair<string, Guid>> _externalProducts = new List<KeyValuePair<string, Guid>>();
        /// <summary>
        /// Every discovered action, including those whose product is not listed because its license
        /// entry is false; ProductsExternalActions filters this list by product ID.
        /// </summary>
        private List<IExternalAction> _allExternalActions = new List<IExternalAction>();
        private bool _actionHasCredentialsManager;
        private bool _actionHasExportDataTypeSupport;
        private bool _actionHasValidateAction;
        /// <summary>
        /// Export types of the selected external action; IExternalExportSupporter actions supply
        /// their own list, any other action gets Design only.
        /// </summary>
        private List<ExportDataType> _supportedExportTypes = new List<ExportDataType>();
        private string _validateActionName;
        private bool _isDesignExportSelected;
        private bool _isActualsByBatchExportSelected;
        private bool _isActualsByTrussExportSelected;
        private bool _isDesignExportSupported;
        private bool _isActualsByTrussExportSupported;
        private Facility _facility;
        /// <summary>
        /// Raised only while SelectedTriggerConfiguration runs its cascade; the material cost
        /// scheme and effective date setters ignore writes while it is set.
        /// </summary>
        private bool _isChangingSelectedTriggerConfiguration;
        /// <summary>
        /// Effective-date strings per material cost scheme ID, filled once in the constructor, plus
        /// one entry built from a null scheme and stored under Guid.Empty;
        /// MaterialCostEffectiveDates reads from here.
        /// </summary>
        private Dictionary<Guid, List<string>> _materialCostEffectiveDates = new Dictionary<Guid, List<string>>();

        /// <summary>
        /// Wires the services and commands, then loads every lookup list for the current
        /// organization, cast to Facility. The order matters: _facility must be set before the
        /// suppression checks and loaders that use its Id, Mode is set to View before the first
        /// selection so the Edit-only confirmation prompts cannot fire, and
        /// SelectedTriggerConfiguration is assigned near the end because its setter runs
        /// SelectedActionType, which reads the business-level lists, external products, group types
        /// and calendars.
        /// </summary>
        public TriggersViewModel(IAdminController controller,
                                  MaterialsLaborCostingConfigurationService materialsLaborCostingConfigurationService,
                                  MaterialService materialService,
                                  SavableViewModelDependencies dependencies,
                                  IReportingSelectionApi reportingSelectionApi,
                                  IAuditConfigurationManager auditConfigurationManager,
                                  IAdminDialogService adminDialogService,
                                  CalendarService calendarService,
                                  ICommonDialogService commonDialogService,
                                  ICalendarManagerBC calendarManagerBC,
                                  ITriggerConfigurationManagerBC triggerConfigurationManagerBC)
            : base(dependencies)
        {
            _controller = controller;
            _calendarManagerBC = calendarManagerBC;
            _triggerConfigurationManagerBC = triggerConfigurationManagerBC;
            _materialsLaborCostingConfigurationService = materialsLaborCostingConfigurationService;
            _materialService = materialService;
            _reportingSelectionApi = reportingSelectionApi;
            _adminDialogService = adminDialogService;
            _calendarService = calendarService;
            _commonDialogService = commonDialogService;
            _businessObjectsView = MetadataHelper.GetAllBusinessObjectMetadata();

            // Creating a configuration is disabled while in Edit mode; UpdateCommands makes the
            // view re-query this after Mode changes.
            _newTriggerConfigurationCommand = new DelegateCommand(NewTriggerConfiguration, () => Mode != Mode.Edit);
            _addTriggersCommand = new DelegateCommand<ProductionTriggerType?>(AddTriggers);
            _removeTriggerCommand = new DelegateCommand(RemoveTrigger);
            _selectionChangedCommand = new DelegateCommand(SelectionChanged);
            _selectOutputSchemeCommand = new DelegateCommand(SelectScheme);
            _processChildTypeTemplateCommand = new DelegateCommand<DisplayChildTypeTemplate>(ProcessChildTypeOptions);
            _launchCredentialsManagerCommand = new DelegateCommand(LaunchCredentialsManager);
            _validateCommand = new DelegateCommand(ValidateAction);

            _facility = _controller.CurrentOrganization as Facility;
            // Evaluated once; NewTriggerConfiguration uses it to drop the production communication
            // action type from the offered list.
            _isCommunicateWithProductionValid = !new FeatureSuppressionSettingsHelper().GetIsSuppressed(_facility.Id, FeatureSuppressionTypes.ProductionCommunication, FeatureSuppressionLevel.Facility)
                                                && ApplicationModel.SystemSetting.ShowAllCommunicateWithProductionOptions;

            // Production and delivery group types are loaded once here and later copied into
            // _groupTypes according to the selected production context.
            _productionGroupTypes.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProductionGroupType));
            _deliveryGroupTypes.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.DeliveryGroupType));
            _structureCategories.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.StructureCategory));
            var employeeManagerBC = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
            Employees.AddRange(employeeManagerBC.GetFullyRealizedEmployeesForFacility(_facility.Id));
            Skills.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Skills));
            JobTitles.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.JobTitle));

            // Every enum member is offered, in declaration order, as a context; the next loop does
            // the same for message types.
            foreach (ProductionMessageContext temp in Enum.GetValues(typeof(ProductionMessageContext)))
            {
                _messageContexts.Add(temp);
            }

            foreach (ProductionMessageType temp in Enum.GetValues(typeof(ProductionMessageType)))
            {
                _messageTypes.Add(temp);
            }

            {
                // external product
                var externalActions = GetExternalActions();

                // Each discovered action contributes its product once. A product present in the
                // license dictionary is listed only when its entry is true, while a product absent
                // from the dictionary is listed regardless. The action itself goes into
                // _allExternalActions either way. Example: actions A1 and A2 of product P with P
                // mapped to false leave ExternalProducts empty but both actions in the full list.
                foreach (var action in externalActions)
                {
                    var temp = new KeyValuePair<string, Guid>(action.ProductName, action.ProductId);
                    // KeyValuePair equality compares both the name and the ID, so a product
                    // reported under two different names would be listed twice.
                    if (!_externalProducts.Contains(temp))
                    {
                        if (ManagementLicenseManager.Instance.LicensedExternalProducts.Any(product => product.Key == action.ProductId))
                        {
                            if (ManagementLicenseManager.Instance.LicensedExternalProducts[action.ProductId])
                            {
                                _externalProducts.Add(new KeyValuePair<string, Guid>(action.ProductName, action.ProductId));
                            }
                        }
                        else
                        {
                            _externalProducts.Add(new KeyValuePair<string, Guid>(action.ProductName, action.ProductId));
                        }
                    }

                    _allExternalActions.Add(action);
                }

                // fetch all and clone
                foreach (TriggerConfiguration item in _triggerConfigurationManagerBC.GetAllItems(typeof(Facility), _facility.Id))
                {
                    _triggerConfigurations.Add((TriggerConfiguration)item.Clone());
                }

                foreach (LaborCostScheme item in _materialsLaborCostingConfigurationService.GetLaborCostSchemes(_facility))
                {
                    _laborCostSchemes.Add(item);
                }

                // The null call creates the fallback entry under Guid.Empty that
                // MaterialCostEffectiveDates uses when no scheme is chosen, so it runs before the
                // loop; Dictionary.Add throws if a scheme's Id repeats a key already added.
                PopulateMaterialCostEffectiveDates(null);
                foreach (var item in _materialService.GetMaterialCostSchemes(_facility))
                {
                    _materialCostSchemes.Add(item);

                    PopulateMaterialCostEffectiveDates(item);
                }

                var taxRateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>();
                var rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();

                _taxRateGroups.AddRange(taxRateGroupManagerBC.GetActiveTaxGroupNames(_facility));
                _discountRateGroups.AddRange(rateGroupManagerBC.GetActiveDiscountGroupNames(_facility));
                _markupRateGroups.AddRange(rateGroupManagerBC.GetActiveMarkupGroupNames(_facility));

                // Wastage schemes are projected to id/name pairs and sorted by name for display.
                _costWastageSchemes.AddRange(_materialService.GetCostWastageSchemes(_facility).Select(x => new IdValuePair(x.Id, x.Name)).OrderBy(x => x.Value));
                _lengthRoundingWastageSchemes.AddRange(_materialService.GetLengthRoundingWastageSchemes(_facility).Select(x => new IdValuePair(x.Id, x.Name)).OrderBy(x => x.Value));
                _quantityRoundingWastageSchemes.AddRange(_materialService.GetQuantityRoundingWastageSchemes(_facility).Select(x => new IdValuePair(x.Id, x.Name)).OrderBy(x => x.Value));

                // NotifyUsers is offered only when at least one external product reached
                // _externalProducts; every other enum member is always added.
                foreach (ActionType temp in Enum.GetValues(typeof(ActionType)))
                {
                    if (temp != ActionType.NotifyUsers || _externalProducts.Any())
                    {
                        _actionTypes.Add(temp);
                    }
                }

                // Every level goes through AddBusinessObjectTypeToListIfNotSuppressed, so
                // suppressed levels, and the group-type levels when project groups are off, never
                // appear. Insertion order is the display order and differs between lists; the
                // production list, for instance, starts with ActualsTransaction.
                _recostableBusinessLevels = new List<BusinessObjectType>();
                AddBusinessObjectTypeToListIfNotSuppressed(_recostableBusinessLevels, BusinessObjectType.DesignTransaction);
                AddBusinessObjectTypeToListIfNotSuppressed(_recostableBusinessLevels, BusinessObjectType.ActualsTransaction);

                _externalBusinessLevels = new List<BusinessObjectType>();
                AddBusinessObjectTypeToListIfNotSuppressed(_externalBusinessLevels, BusinessObjectType.DesignTransaction);
                AddBusinessObjectTypeToListIfNotSuppressed(_externalBusinessLevels, BusinessObjectType.ActualsTransaction);
                AddBusinessObjectTypeToListIfNotSuppressed(_externalBusinessLevels, BusinessObjectType.Order);
                AddBusinessObjectTypeToListIfNotSuppressed(_externalBusinessLevels, BusinessObjectType.Project);

                _allBusinessLevels = new List<BusinessObjectType>();
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.DesignTransaction);
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.ActualsTransaction);
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.ProjectGroupType);
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.Order);
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.OrderGroupType);
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.Project);
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.SalesAgreement);
                AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.QCSection);

                _productionBusinessLevels = new List<BusinessObjectType>();
                AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.ActualsTransaction);
                AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.DesignTransaction);
                AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.Project);
                AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.Order);

                _auditConfigurations = auditConfigurationManager.GetConfigurations().ToList();
                // Filled before the first selection, since PopulateTriggers and tracking point
                // rows look points up in this list.
                CloningHelper.CopyListElements(ApplicationModel.TrackingPointDefinitionGroups, _clonedGroups);
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.ConfigureTriggersLockingId);
                // Set before the first selection so SelectedActionType, SelectedMessageType and
                // SelectedBusinessObjectType skip their Edit-only prompts during construction.
                Mode = Mode.View;

                var otStatusBlockElement = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(_facility.Id);
                foreach (var transactionStatus in ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.SystemConfiguration.TransactionStatusManagerBC, TransactionStatus>().GetTransactionStatusByBlock(otStatusBlockElement.Id, Guid.Empty).Where(x => x.IsActive))
                {
                    _oTStatuses.Add(transactionStatus);
                }

                // The first configuration, or null when the facility has none, in which case
                // SelectedActionType is not run.
                SelectedTriggerConfiguration = _triggerConfigurations.FirstOrDefault();
                IsMappedCalendarsOnlyOptionValid = false;
                IsNameTextBoxFocused = false;
                EditConditionsCommand = new DelegateCommand(EditConditions);
            }
        }

        /// <summary>
        /// Raised to move keyboard focus to the name box; NewTriggerConfiguration and
        /// SelectionChanged set it true, ProcessChildTypeOptions clears it.
        /// </summary>
        public bool IsNameTextBoxFocused
        {
            get { return _isNameTextBoxFocused; }
            set { Set(ref _isNameTextBoxFocused, value); }
        }

        public bool IsSchedulingUnitTriggerValid
        {
            get { return _isSchedulingUnitTriggerValid; }
            set { Set(ref _isSchedulingUnitTriggerValid, value); }
        }

        public bool IsGroupTypeTriggerValid
        {
            get { return _isGroupTypeTriggerValid; }
            set { Set(ref _isGroupTypeTriggerValid, value); }
        }

        public bool IsStructureCategoryTriggerValid
        {
            get { return _isStructureCategoryTriggerValid; }
            set { Set(ref _isStructureCategoryTriggerValid, value); }
        }

        /// <summary>
        /// Allows adding a data trigger only for production communication and only while none
        /// exists, so AddTriggers can add at most one. It is computed, so code that changes
        /// _triggers or the action type raises its change notification by hand.
        /// </summary>
        public bool IsDataTriggerValid
        {
            get
            {
                return SelectedActionType == ActionType.CommunicateWithProduction &&
                       !_triggers.OfType<DisplayDataTrigger>().Any();
            }
        }

        /// <summary>
        /// Tracking point and OT status triggers are offered only while the selected configuration
        /// carries no NotifyUsersAction, which SelectedActionType creates for ActionType.Agility;
        /// with nothing selected both are allowed. SelectedActionType re-raises both after each
        /// write.
        /// </summary>
        public bool IsTrackingPointTriggerValid
        {
            get
            {
                return SelectedTriggerConfiguration?.NotifyUsersAction == null;
            }
        }

        public bool IsOrderTransactionStatusTriggerValid
        {
            get
            {
                return SelectedTriggerConfiguration?.NotifyUsersAction == null;
            }
        }

        public bool IsChildTypeAvailable
        {
            get { return _isChildTypeAvailable; }
            set { Set(ref _isChildTypeAvailable, value); }
        }

        public bool IsMappedCalendarsOnlyOptionValid
        {
            get { return _isMappedCalendarsOnlyOptionValid; }
            set { Set(ref _isMappedCalendarsOnlyOptionValid, value); }
        }

        /// <summary>
        /// Both support flags are set by SelectedExternalAction from the action's supported export
        /// types.
        /// </summary>
        public bool IsDesignExportSupported
        {
            get { return _isDesignExportSupported; }
            private set { Set(ref _isDesignExportSupported, value); }
        }

        /// <summary>
        /// Batch export is never offered; its selection flag has no setter either.
        /// </summary>
        public bool IsActualsByBatchExportSupported
        {
            get { return false; }
        }

        public bool IsActualsByTrussExportSupported
        {
            get { return _isActualsByTrussExportSupported; }
            private set { Set(ref _isActualsByTrussExportSupported, value); }
        }

        /// <summary>
        /// Selecting design export writes Design into the external action and clears the truss
        /// option; setting it false changes nothing else. The two setters only pass false to each
        /// other, so the mutual update stops after one step.
        /// </summary>
        public bool IsDesignExportSelected
        {
            get { return _isDesignExportSelected; }
            set
            {
                Set(ref _isDesignExportSelected, value);
                if (_isDesignExportSelected)
                {
                    _selectedTriggerConfiguration.ExternalAction.ExportDataType = ExportDataType.Design;
                    IsActualsByTrussExportSelected = false;
                }
            }
        }

        public bool IsActualsByBatchExportSelected
        {
            get { return _isActualsByBatchExportSelected; }
        }

        public bool IsActualsByTrussExportSelected
        {
            get { return _isActualsByTrussExportSelected; }
            set
            {
                Set(ref _isActualsByTrussExportSelected, value);

                if (_isActualsByTrussExportSelected)
                {
                    _selectedTriggerConfiguration.ExternalAction.ExportDataType = ExportDataType.ActualsByTruss;
                    IsDesignExportSelected = false;
                }
            }
        }

        public ICommand ProcessChildTypeTemplateCommand
        {
            get { return _processChildTypeTemplateCommand; }
        }

        /// <summary>
        /// Mirrors the production action's message type. In Edit mode, with triggers present or any
        /// option flag set, changing to a different type asks for confirmation. Cancel returns
        /// before the new type reaches the configuration and queues, at Input priority, a
        /// reassertion of the stored type plus a change notification. OK clears all rows and resets
        /// the options to None. The type is then written and the child-template view rebuilt. The
        /// notification at the end is raised even when the value did not change.
        /// </summary>
        public ProductionMessageType SelectedMessageType
        {
            get { return _selectedMessageType; }
            set
            {
                if (_selectedMessageType != value)
                {
                    _selectedMessageType = value;

                    if (Mode == Mode.Edit)
                    {
                        // MessageOptions is a flags enum, so a value above zero means at least one
                        // option is set.
                        if (SelectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions > 0 || _triggers.Any())
                        {
                            if (_selectedMessageType != SelectedTriggerConfiguration.ProductionCommunicationAction.MessageType)
                            {
                                var result = MessageBoxEx.ShowWarningMessage(Resource.CommunicateWithProduction_TriggersDeletingConfirmation);
                                if (result == MessageBoxEx.ResultValue.Cancel)
                                {
                                    var originalMessageType = SelectedTriggerConfiguration.ProductionCommunicationAction.MessageType;
                                    // Queued through the dispatcher so it runs after this setter
                                    // has returned to the binding that delivered the rejected
                                    // value.
                                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                                    {
                                        SelectedTriggerConfiguration.ProductionCommunicationAction.MessageType =
                                            originalMessageType;
                                        OnPropertyChanged(() => SelectedMessageType);
                                    }), DispatcherPriority.Input);
                                    return;
                                }

                                if (result == MessageBoxEx.ResultValue.OK)
                                {
                                    _triggers.Clear();
                                    SelectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions =
                                        ProductionMessageOptions.None;
                                }
                            }
                        }
                    }

                    SelectedTriggerConfiguration.ProductionCommunicationAction.MessageType = _selectedMessageType;
                    InitializeChildTemplatesView();
                }

                OnPropertyChanged(() => SelectedMessageType);
            }
        }

        /// <summary>
        /// Same confirm-and-clear flow as SelectedMessageType, applied to the production context.
        /// LevelChildTypeTemplate is re-raised before the rebuild because the context decides which
        /// child rows, business levels, group types and calendars apply.
        /// </summary>
        public ProductionMessageContext SelectedBusinessObjectType
        {
            get { return _selectedBusinessObjectType; }
            set
            {
                if (_selectedBusinessObjectType != value)
                {
                    _selectedBusinessObjectType = value;

                    if (Mode == Mode.Edit)
                    {
                        if (SelectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions > 0 ||
                            _triggers.Any())
                        {
                            if (SelectedTriggerConfiguration.ProductionCommunicationAction.ProductionContext != _selectedBusinessObjectType)
                            {
                                var result =
                                    MessageBoxEx.ShowWarningMessage(Resource
                                        .CommunicateWithProduction_TriggersDeletingConfirmation);
                                if (result == MessageBoxEx.ResultValue.Cancel)
                                {
                                    var originalBusinessObjectType =
                                        SelectedTriggerConfiguration.ProductionCommunicationAction.ProductionContext;
                                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                                    {
                                        SelectedTriggerConfiguration.ProductionCommunicationAction.ProductionContext =
                                            originalBusinessObjectType;
                                        OnPropertyChanged(() => SelectedBusinessObjectType);
                                    }), DispatcherPriority.Input);
                                    return;
                                }

                                if (result == MessageBoxEx.ResultValue.OK)
                                {
                                    _triggers.Clear();
                                    SelectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions =
                                        ProductionMessageOptions.None;
                                }
                            }
                        }
                    }

                    SelectedTriggerConfiguration.ProductionCommunicationAction.ProductionContext =
                        _selectedBusinessObjectType;
                    OnPropertyChanged(() => LevelChildTypeTemplate);
                    InitializeChildTemplatesView();
                }

                OnPropertyChanged(() => SelectedBusinessObjectType);
            }
        }

        /// <summary>
        /// Reads true when there is no selection or no recost action, and ignores writes then. A
        /// change re-raises the scheme, date list and selected date, which all read the same recost
        /// action.
        /// </summary>
        public bool UseCurrentMaterialCostScheme
        {
            get { return SelectedTriggerConfiguration?.RecostAction?.UseCurrentMaterialCostScheme ?? true; }
            set
            {
                if (SelectedTriggerConfiguration != null && SelectedTriggerConfiguration.RecostAction != null)
                {
                    SelectedTriggerConfiguration.RecostAction.UseCurrentMaterialCostScheme = value;
                    OnPropertyChanged(() => UseCurrentMaterialCostScheme);
                    OnPropertyChanged(() => SelectedMaterialCostSchemeId);
                    OnPropertyChanged(() => MaterialCostEffectiveDates);
                    OnPropertyChanged(() => SelectedMaterialCostEffectiveDate);
                }
            }
        }

        public IList<MaterialCostSchemeHandle> MaterialCostSchemes
        {
            get { return _materialCostSchemes; }
        }

        /// <summary>
        /// Writes are ignored while _isChangingSelectedTriggerConfiguration is set, so values
        /// pushed back by bindings during a selection switch do not land on the newly selected
        /// configuration. A new scheme re-raises the date list and selected date because dates are
        /// kept per scheme.
        /// </summary>
        public Guid? SelectedMaterialCostSchemeId
        {
            get { return SelectedTriggerConfiguration?.RecostAction?.MaterialCostSchemeId; }
            set
            {
                if (!_isChangingSelectedTriggerConfiguration && SelectedTriggerConfiguration != null && SelectedTriggerConfiguration.RecostAction != null)
                {
                    SelectedTriggerConfiguration.RecostAction.MaterialCostSchemeId = value;
                    OnPropertyChanged(() => SelectedMaterialCostSchemeId);
                    OnPropertyChanged(() => MaterialCostEffectiveDates);
                    OnPropertyChanged(() => SelectedMaterialCostEffectiveDate);
                }
            }
        }

        /// <summary>
        /// Returns the dates loaded for the chosen scheme ID, or the entry stored under Guid.Empty
        /// when no scheme is chosen. Example: picking scheme S yields the list built from
        /// GetMaterialCostEffectiveDates(S) in the constructor.
        /// </summary>
        public List<string> MaterialCostEffectiveDates
        {
            get { return SelectedMaterialCostSchemeId != null ? _materialCostEffectiveDates[SelectedMaterialCostSchemeId.Value] : _materialCostEffectiveDates[Guid.Empty]; }
        }

        /// <summary>
        /// Guarded by the same flag as the scheme ID, for the same reason.
        /// </summary>
        public DateTime? SelectedMaterialCostEffectiveDate
        {
            get { return SelectedTriggerConfiguration?.RecostAction?.MaterialCostEffectiveDate; }
            set
            {
                if (!_isChangingSelectedTriggerConfiguration && SelectedTriggerConfiguration != null && SelectedTriggerConfiguration.RecostAction != null)
                {
                    SelectedTriggerConfiguration.RecostAction.MaterialCostEffectiveDate = value;
                    OnPropertyChanged(() => SelectedMaterialCostEffectiveDate);
                }
            }
        }

        public IList<ProductionMessageType> MessageTypes
        {
            get { return _messageTypes; }
        }

        public IList<ProductionMessageContext> MessageContexts
        {
            get { return _messageContexts; }
        }

        public IList<LaborCostScheme> LaborCostSchemes
        {
            get { return _laborCostSchemes; }
        }

        public ObservableCollection<IdValuePair> TaxRateGroups
        {
            get { return _taxRateGroups; }
        }

        public ObservableCollection<IdValuePair> DiscountRateGroups
        {
            get { return _discountRateGroups; }
        }

        public ObservableCollection<IdValuePair> MarkupRateGroups
        {
            get { return _markupRateGroups; }
        }

        public ObservableCollection<IdValuePair> CostWastageSchemes
        {
            get { return _costWastageSchemes; }
        }

        public ObservableCollection<IdValuePair> LengthRoundingWastageSchemes
        {
            get { return _lengthRoundingWastageSchemes; }
        }

        public ObservableCollection<IdValuePair> QuantityRoundingWastageSchemes
        {
            get { return _quantityRoundingWastageSchemes; }
        }

        /// <summary>
        /// Points at the default view of _selectedLevelChildTypeTemplate;
        /// InitializeChildTemplatesView assigns it and then sets its filter.
        /// </summary>
        public ListCollectionView LevelChildTypeTemplate
        {
            get { return _levelChildTypeTemplate; }
            private set { SetObject(ref _levelChildTypeTemplate, value); }
        }

        /// <summary>
        /// The same collection instance for the lifetime of the view model; it is cleared and
        /// refilled rather than replaced.
        /// </summary>
        public ObservableCollection<DisplayTrigger> Triggers
        {
            get { return _triggers; }
        }

        public DisplayTrigger SelectedTrigger
        {
            get { return _selectedTrigger; }
            set { Set(ref _selectedTrigger, value); }
        }

        public ObservableCollection<TriggerConfiguration> TriggerConfigurations
        {
            get { return _triggerConfigurations; }
        }

        /// <summary>
        /// Acts only on a real change. The guard flag is raised around the cascade so the cost
        /// scheme and date setters ignore writes. The action type is reapplied through
        /// SelectedActionType, which creates or reuses the matching action object and refreshes
        /// dependent lists. The recost properties are then re-raised for the new configuration. A
        /// null selection skips the action-type step.
        /// </summary>
        public TriggerConfiguration SelectedTriggerConfiguration
        {
            get { return _selectedTriggerConfiguration; }
            set
            {
                if (Set(ref _selectedTriggerConfiguration, value))
                {
                    _isChangingSelectedTriggerConfiguration = true;
                    if (_selectedTriggerConfiguration != null)
                    {
                        SelectedActionType = _selectedTriggerConfiguration.ActionType;
                    }

                    OnPropertyChanged(() => UseCurrentMaterialCostScheme);
                    OnPropertyChanged(() => SelectedMaterialCostSchemeId);
                    OnPropertyChanged(() => MaterialCostEffectiveDates);
                    OnPropertyChanged(() => SelectedMaterialCostEffectiveDate);
                    _isChangingSelectedTriggerConfiguration = false;
                }
            }
        }

        public IList<ActionType> ActionTypes
        {
            get { return _actionTypes; }
        }

        /// <summary>
        /// Reads ActionType.None when nothing is selected, and every write is ignored in that case.
        /// </summary>
        public ActionType SelectedActionType
        {
            get
            {
                return _selectedTriggerConfiguration != null ? _selectedTriggerConfiguration.ActionType : ActionType.None;
            }
            set
            {
                // The production-only trigger flags are cleared first and set again only in the
                // CommunicateWithProduction branch below.
                if (_selectedTriggerConfiguration != null)
                {
                    OnPropertyChanged(() => IsDataTriggerValid);
                    IsSchedulingUnitTriggerValid = false;
                    IsGroupTypeTriggerValid = false;
                    IsStructureCategoryTriggerValid = false;

                    // A new type is stored at once. In Edit mode, when an action object and rows
                    // exist, the user must confirm: Cancel queues a restore of the previous type
                    // and returns before any action object is touched, while OK clears the rows
                    // and the production options.
                    if (_selectedTriggerConfiguration.ActionType != value)
                    {
                        var originalAction = _selectedTriggerConfiguration.ActionType;
                        _selectedTriggerConfiguration.ActionType = value;

                        if (_selectedTriggerConfiguration.ActionConfiguration != null &&
                            _triggers.Any() && Mode == Mode.Edit)
                        {
                            var result = MessageBoxEx.ShowWarningMessage(Resource.CommunicateWithProduction_TriggersDeletingConfirmation);
                            if (result == MessageBoxEx.ResultValue.Cancel)
                            {
                                Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                                {
                                    _selectedTriggerConfiguration.ActionType = originalAction;
                                    OnPropertyChanged(() => SelectedActionType);
                                }), DispatcherPriority.Input);
                                return;
                            }

                            if (result == MessageBoxEx.ResultValue.OK)
                            {
                                _triggers.Clear();
                                if (_selectedTriggerConfiguration.ProductionCommunicationAction != null)
                                    _selectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions = ProductionMessageOptions.None;
                            }
                        }
                    }

                    // Each branch keeps the current action object if it already has the required
                    // class and otherwise replaces it with a fresh one. Moving from Recost to
                    // Report and back therefore starts from a new RecostAction.
                    if (value == ActionType.Recost)
                    {
                        if (!(_selectedTriggerConfiguration.ActionConfiguration is RecostAction))
                        {
                            _selectedTriggerConfiguration.ActionConfiguration = new RecostAction();
                        }

                        OnPropertyChanged(() => UseCurrentMaterialCostScheme);
                        OnPropertyChanged(() => SelectedMaterialCostSchemeId);
                        OnPropertyChanged(() => MaterialCostEffectiveDates);
                        OnPropertyChanged(() => SelectedMaterialCostEffectiveDate);
                    }
                    else if (value == ActionType.Report)
                    {
                        if (!(_selectedTriggerConfiguration.ActionConfiguration is ReportAction))
                        {
                            _selectedTriggerConfiguration.ActionConfiguration = new ReportAction();
                        }
                    }
                    else if (value == ActionType.CommunicateWithProduction)
                    {
                        OnPropertyChanged(() => IsDataTriggerValid);
                        IsSchedulingUnitTriggerValid = true;
                        IsGroupTypeTriggerValid = true;
                        IsStructureCategoryTriggerValid = true;
                        if (!(_selectedTriggerConfiguration.ActionConfiguration is
                            ProductionCommunicationAction))
                        {
                            _selectedTriggerConfiguration.ActionConfiguration =
                                new ProductionCommunicationAction();
                        }

                        ProductionMessageOptions selectedMessageOptions =
                            _selectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions;

                        IsMappedCalendarsOnlyOptionValid =
                            selectedMessageOptions.HasFlag(ProductionMessageOptions.OnlyProcessMappedCalendars) ||
                            selectedMessageOptions.HasFlag(ProductionMessageOptions.DesignChildLevel) ||
                            selectedMessageOptions.HasFlag(ProductionMessageOptions.ActualsChildLevel) ||
                            selectedMessageOptions.HasFlag(ProductionMessageOptions.SalesAgreementChildLevel);

                        // Pushing the stored context and message type through their setters
                        // rebuilds the child-template view; when they equal the current fields the
                        // setters only raise notifications.
                        SelectedBusinessObjectType =
                            SelectedTriggerConfiguration.ProductionCommunicationAction.ProductionContext;
                        SelectedMessageType =
                            SelectedTriggerConfiguration.ProductionCommunicationAction.MessageType;

                        InitializeChildTemplatesView();
                    }
                    else if (value == ActionType.NotifyUsers)
                    {
                        // Requires at least one discovered action. A configuration without an
                        // ExternalAction gets a new one and the first listed product, which picks
                        // an action through ProductsExternalActions. An existing one is matched by
                        // ActionId against a fresh plugin scan. Its product is then selected, or
                        // the placeholder pair with an empty ID when no discovered plugin provides
                        // the stored action.
                        if (!(_selectedTriggerConfiguration.ActionConfiguration is
                            ExternalAction) && _allExternalActions.Count() > 0)
                        {
                            _selectedTriggerConfiguration.ActionConfiguration = new ExternalAction();
                            SelectedExternalProduct = _externalProducts.First();
                        }
                        else if (_allExternalActions.Count() > 0)
                        {
                            _selectedExternalAction = GetSelectedExternalAction();

                            if (_selectedExternalAction != null)
                            {
                                SelectedExternalProduct = _externalProducts
                                    .Where(x => x.Value == _selectedExternalAction.ProductId)
                                    .FirstOrDefault();
                            }
                            else
                            {
                                SelectedExternalProduct =
                                    new KeyValuePair<string, Guid>(null, Guid.Empty);
                            }
                        }
                    }
                    else if (value == ActionType.Agility)
                    {
                        if (!(_selectedTriggerConfiguration.ActionConfiguration is NotifyUsersAction))
                        {
                            _selectedTriggerConfiguration.ActionConfiguration = new NotifyUsersAction();
                        }
                    }

                    // These three are computed from the action type or action object, so they are
                    // re-raised after every write made with a selection.
                    OnPropertyChanged(() => IsTrackingPointTriggerValid);
                    OnPropertyChanged(() => IsOrderTransactionStatusTriggerValid);
                    OnPropertyChanged(() => SelectedActionType);
                }
            }
        }

        public ICommand NewTriggerConfigurationCommand
        {
            get { return _newTriggerConfigurationCommand; }
        }

        public ICommand AddTriggersCommand
        {
            get { return _addTriggersCommand; }
        }

        public ICommand RemoveTriggerCommand
        {
            get { return _removeTriggerCommand; }
        }

        public ICommand SelectionChangedCommand
        {
            get { return _selectionChangedCommand; }
        }

        public ICommand SelectOutputSchemeCommand
        {
            get { return _selectOutputSchemeCommand; }
        }

        public ICommand LaunchCredentialsManagerCommand
        {
            get { return _launchCredentialsManagerCommand; }
        }

        public ICommand ValidateActionCommand
        {
            get { return _validateCommand; }
        }

        /// <summary>
        /// Locking identity shared by every instance, built from the configure-triggers locking ID.
        /// </summary>
        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        /// <summary>
        /// Always an empty type array, and InclusiveIndication below is always false.
        /// </summary>
        public Type[] EntityTypes
        {
            get { return new Type[0]; }
        }

        public bool InclusiveIndication
        {
            get { return false; }
        }

        /// <summary>
        /// These three flags are set only by SelectedExternalAction, from the interfaces the chosen
        /// action implements.
        /// </summary>
        public bool ActionHasCredentialsManager
        {
            get { return _actionHasCredentialsManager; }
            private set { Set(ref _actionHasCredentialsManager, value); }
        }

        public bool ActionHasValidateAction
        {
            get { return _actionHasValidateAction; }
            private set { Set(ref _actionHasValidateAction, value); }
        }

        public bool ActionHasExportDataTypeSupport
        {
            get { return _actionHasExportDataTypeSupport; }
            private set { Set(ref _actionHasExportDataTypeSupport, value); }
        }

        public List<KeyValuePair<string, Guid>> ExternalProducts
        {
            get { return _externalProducts; }
        }

        /// <summary>
        /// Products are compared by ID only. A real product removes any placeholder pair with an
        /// empty ID from the list and narrows ProductsExternalActions to that product's actions. An
        /// empty ID adds the current pair to the list once, so the selected value exists among the
        /// items, and replaces the action list.
        /// </summary>
        public KeyValuePair<string, Guid> SelectedExternalProduct
        {
            get { return _selectedExternalProduct; }
            set
            {
                if (_selectedExternalProduct.Value != value.Value)
                {
                    _selectedExternalProduct = value;
                }

                if (_selectedExternalProduct.Value != Guid.Empty)
                {
                    if (_externalProducts.Contains(new KeyValuePair<string, Guid>(null, Guid.Empty)))
                    {
                        _externalProducts.RemoveAll(pair => pair.Value == Guid.Empty);
                    }
                    ProductsExternalActions = _allExternalActions.Where(action =>
                        action.ProductId == _selectedExternalProduct.Value).ToList();
                }
                else
                {
                    if (!_externalProducts.Contains(new KeyValuePair<string, Guid>(null, Guid.Empty)))
                    {
                        _externalProducts.Add(_selectedExternalProduct);
                    }
                    ProductsExternalActions = new List<IExternalAction>();
                }
                OnPropertyChanged(() => SelectedExternalProduct);
            }
        }

        /// <summary>
        /// When a different list arrives, the ActionId stored in the configuration is kept if the
        /// new list contains it. Otherwise the list's first action becomes selected, which rewrites
        /// the stored ActionId. Example: stored action X and product P listing [Y, X] keep X;
        /// switching to product Q listing [Z] selects Z.
        /// </summary>
        public List<IExternalAction> ProductsExternalActions
        {
            get { return _productsExternalActions; }
            private set
            {
                if (_productsExternalActions != value && value != new List<IExternalAction>())
                {
                    var previousActionId = _selectedTriggerConfiguration.ExternalAction.ActionId;
                    _productsExternalActions = value;

                    if ((_productsExternalActions.Where(x => x.ActionId == previousActionId).Select(a => a.ActionId)
                        .FirstOrDefault() != Guid.Empty))
                    {
                        SelectedExternalAction = _productsExternalActions
                            .Where(action => action.ActionId == previousActionId)
                            .FirstOrDefault();
                    }
                    else
                    {
                        SelectedExternalAction = _productsExternalActions
                            .FirstOrDefault();
                    }
                    OnPropertyChanged(() => ProductsExternalActions);
                }

                if (value == new List<IExternalAction>())
                {
                    _productsExternalActions = value;
                    SelectedExternalAction = null;
                    OnPropertyChanged(() => ProductsExternalActions);
                }
            }
        }

        /// <summary>
        /// A different action rewrites the stored ActionId and AssemblyFile, the bare file name of
        /// the assembly defining the action's type. An IExternalExportSupporter supplies its own
        /// export types, and a stored type outside that list falls back to the list's first entry.
        /// Any other action, null included, supports Design only and is forced to Design. The
        /// support flags, radio buttons, credentials flag and validate-action name then follow.
        /// </summary>
        public IExternalAction SelectedExternalAction
        {
            get { return _selectedExternalAction; }
            set
            {
                Set(ref _selectedExternalAction, value);
                if (_selectedExternalAction != null &&
                    _selectedExternalAction.ActionId != _selectedTriggerConfiguration.ExternalAction.ActionId)
                {
                    _selectedTriggerConfiguration.ExternalAction.ActionId = _selectedExternalAction.ActionId;
                    // Path.GetFileName drops the folder, so the stored value does not say whether
                    // the assembly came from the root or the remote folder.
                    _selectedTriggerConfiguration.ExternalAction.AssemblyFile = Path.GetFileName(Assembly.GetAssembly(_selectedExternalAction.GetType()).Location);
                }

                // set the supportedExportType List
                var exportSupporter = _selectedExternalAction as IExternalExportSupporter;
                if (exportSupporter != null)
                {
                    _supportedExportTypes = exportSupporter.SupportedExportTypes;
                    if (!_supportedExportTypes.Contains(_selectedTriggerConfiguration.ExternalAction.ExportDataType))
                    {
                        _selectedTriggerConfiguration.ExternalAction.ExportDataType = _supportedExportTypes.FirstOrDefault();
                    }
                }
                else
                {
                    _supportedExportTypes = new List<ExportDataType>
                    {
                        ExportDataType.Design
                    };
                    _selectedTriggerConfiguration.ExternalAction.ExportDataType = ExportDataType.Design;
                }
                IsDesignExportSupported = _supportedExportTypes.Contains(ExportDataType.Design);
                IsActualsByTrussExportSupported = _supportedExportTypes.Contains(ExportDataType.ActualsByTruss);

                // update the radio buttons
                UpdateExportDataTypeRadioButtons(_selectedTriggerConfiguration.ExternalAction.ExportDataType);

                ActionHasCredentialsManager = _selectedExternalAction is IExternalCredentialsManager;
                ActionHasExportDataTypeSupport = exportSupporter != null;

                if (_selectedExternalAction is IValidateAction validateAction)
                {
                    ValidateActionName = validateAction.ValidationActionName;
                    ActionHasValidateAction = true;
                }
                else
                {
                    ValidateActionName = string.Empty;
                    ActionHasValidateAction = false;
                }
            }
        }

        /// <summary>
        /// Created in the constructor; opens the conditions builder for the selected
        /// configuration's notification action.
        /// </summary>
        public ICommand EditConditionsCommand { get; }

        public IList<BusinessObjectType> AllBusinessObjectLevels
        {
            get { return _allBusinessLevels; }
        }

        /// <summary>
        /// Label of the plugin's validation step, or an empty string when the selected action does
        /// not implement IValidateAction.
        /// </summary>
        public string ValidateActionName
        {
            get { return _validateActionName; }
            private set { Set(ref _validateActionName, value); }
        }

        #region public method
        /// <summary>
        /// Adds to the base rules. The action type must not be None, and a recost action that does
        /// not use the current scheme needs a scheme. A report needs an output scheme, and an
        /// Agility notification needs at least one recipient source. Every tracking point row needs
        /// a point. Only the selected configuration and the current rows are checked, not the saved
        /// ID lists.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            var brokenRules = base.Validate();

            if (_selectedTriggerConfiguration.ActionType == ActionType.None)
            {
                brokenRules.Add(new BrokenRule(Resource.Trigger_TypeCanNotBeNone, null, null));
            }

            if (_selectedTriggerConfiguration.RecostAction != null)
            {
                RecostAction recostAction = _selectedTriggerConfiguration.RecostAction;

                if (!recostAction.UseCurrentMaterialCostScheme)
                {
                    if (recostAction.MaterialCostSchemeId == null)
                    {
                        brokenRules.Add(new BrokenRule(Resource.Trigger_NoBlankMaterialCostType, null, null));
                    }
                }
            }

            if (_selectedTriggerConfiguration.ActionType == ActionType.Report)
            {
                var reportAction = _selectedTriggerConfiguration.ReportAction;
                if (reportAction != null && reportAction.OutputSchemesId == Guid.Empty)
                    brokenRules.Add(new BrokenRule(Resource.Trigger_ReportSchemeRequired, null, null));
            }

            if (_selectedTriggerConfiguration.ActionType == ActionType.Agility)
            {
                var notifyUsersAction = _selectedTriggerConfiguration.NotifyUsersAction;
                if (notifyUsersAction != null)
                {
                    // Example: employees, job title and skills all null with customer e-mail off
                    // breaks the rule; setting any one of the four clears it.
                    if (notifyUsersAction.EmployeesId == null && notifyUsersAction.JobTitle == null)
                    {
                        if (notifyUsersAction.SkillsId == null && notifyUsersAction.SendCustomerEmail == false)
                        {
                            brokenRules.Add(new BrokenRule(Resource.Trigger_NotifyUsersAction_Required, null, null));
                        }
                    }

                }
            }

            // Checks the display rows, because the ID lists are rebuilt from them only in DoSave.
            if (_triggers.OfType<DisplayTrackingPointTrigger>().Any(t => t.TrackingPoint == null))
            {
                brokenRules.Add(new BrokenRule(Resource.Trigger_TrackingPointRequired, null, null));
            }

            return brokenRules;
        }

        /// <summary>
        /// Takes the clone first, so it still holds the ID lists as loaded, before the lists are
        /// cleared and rebuilt from the rows. The clone is later handed to
        /// TriggerConfigurationPostSave together with the saved object. Each row kind maps to its
        /// own ID list with duplicates removed. Rows whose choice is still empty are skipped,
        /// except tracking point rows, which Validate reports instead.
        /// </summary>
        protected override ResultInfo DoSave()
        {

            var clonedTrigger = _selectedTriggerConfiguration.Clone() as TriggerConfiguration;
            _selectedTriggerConfiguration.TrackingPointTriggerIds.Clear();
            _selectedTriggerConfiguration.DataTriggerOptions.Clear();
            _selectedTriggerConfiguration.TransactionStatusTriggerIds.Clear();
            _selectedTriggerConfiguration.CalendarUnitsTriggerIds.Clear();
            _selectedTriggerConfiguration.GroupTypeTriggerIds.Clear();
            _selectedTriggerConfiguration.StructureCategoryTriggerIds.Clear();
            _selectedTriggerConfiguration.AuditTriggerIds.Clear();
            // Grouping by runtime type keeps rows of one kind together; a kind with no rows leaves
            // its list empty after the Clear calls above.
            foreach (var group in _triggers.GroupBy(t => t.GetType()))
            {
                if (group.Key == typeof(DisplayTrackingPointTrigger))
                {
                    _selectedTriggerConfiguration.TrackingPointTriggerIds.AddRange(group.Cast<DisplayTrackingPointTrigger>().Select(x => x.TrackingPoint.Id).Distinct());
                }
                else if (group.Key == typeof(DisplayDataTrigger))
                {
                    _selectedTriggerConfiguration.DataTriggerOptions.AddRange(group.Cast<DisplayDataTrigger>().Select(x => x.DataOptions).Distinct());
                }
                else if (group.Key == typeof(DisplayOTStatusTrigger))
                {
                    _selectedTriggerConfiguration.TransactionStatusTriggerIds.AddRange(group.Cast<DisplayOTStatusTrigger>().Where(x => x.OTStatus != null).Select(x => x.OTStatus.Id).Distinct());
                }
                else if (group.Key == typeof(DisplaySchedulingUnitsTrigger))
                {
                    _selectedTriggerConfiguration.CalendarUnitsTriggerIds.AddRange(group.Cast<DisplaySchedulingUnitsTrigger>().Where(x => x.Calendar != null).Select(x => x.Calendar.CalendarId).Distinct());
                }
                else if (group.Key == typeof(DisplayGroupTypeTrigger))
                {
                    _selectedTriggerConfiguration.GroupTypeTriggerIds.AddRange(group.Cast<DisplayGroupTypeTrigger>().Where(x => x.GroupType != null).Select(x => x.GroupType.Id).Distinct());
                }
                else if (group.Key == typeof(DisplayStructureCategoryTrigger))
                {
                    _selectedTriggerConfiguration.StructureCategoryTriggerIds.AddRange(group.Cast<DisplayStructureCategoryTrigger>().Where(x => x.StructureCategory != null).Select(x => x.StructureCategory.Id).Distinct());
                }
                else if (group.Key == typeof(DisplayAuditTrigger))
                {
                    // Only audit rows with a non-empty property ID are kept; hidden rows added by
                    // PopulateTriggers are included, so companion IDs survive a resave.
                    _selectedTriggerConfiguration.AuditTriggerIds.AddRange(group.Cast<DisplayAuditTrigger>().Where(x => x.AuditPropertyId.HasValue && x.AuditPropertyId.Value != Guid.Empty).Select(x => x.AuditPropertyId.Value).Distinct());

                }
            }


            // Post-save work runs only when the base save reported no errors; UpdateCommands runs
            // either way.
            ResultInfo result = base.DoSave();
            if (!result.Errors.Any())
            {
                // Only the first entry of _auditConfigurations whose ID is among the audit
                // triggers is considered. A companion found below is appended to AuditTriggerIds
                // after the base save and before the post-save call, and only when it is not
                // already there.
                var selectedAuditConfigurationInfo = _auditConfigurations.FirstOrDefault(ac => _selectedTriggerConfiguration.AuditTriggerIds.Any(at => at.Equals(ac.Configuration.Id)));
                if (selectedAuditConfigurationInfo != null)
                {
                    //Look for another audit configuration with the same dynamic id and path but a different id;
                    //it stands for the same property and is included as a trigger as well
                    var differentAuditConfigManifestation = _auditConfigurations.FirstOrDefault(ac => ac.PropertyConfiguration.DynamicId != null && 
                                                                                                      ac.PropertyConfiguration.DynamicId.Equals(selectedAuditConfigurationInfo.PropertyConfiguration.DynamicId) && 
                                                                                                      !ac.Configuration.Id.Equals(selectedAuditConfigurationInfo.Configuration.Id) &&
                                                                                                      ac.Path.Equals(selectedAuditConfigurationInfo.Path));
                    if (differentAuditConfigManifestation == null)
                    {
                        //If the OT status property is a trigger, the order transaction status property is included as well
                        var otStatusAuditConfigurationInfo = _auditConfigurations.FirstOrDefault(ac => ac.PropertyConfiguration.BusinessPropertyId.Equals(Metadata.OrderTransactionBusinessPropertyOTStatus));
                        if (otStatusAuditConfigurationInfo != null && _selectedTriggerConfiguration.AuditTriggerIds.Contains(otStatusAuditConfigurationInfo.Configuration.Id))
                        {
                            differentAuditConfigManifestation = _auditConfigurations.FirstOrDefault(ac => ac.PropertyConfiguration.BusinessPropertyId.Equals(Metadata.OrderTransactionBusinessPropertyEFOrderTransactionStatus));
                        }
                    }

                    if (differentAuditConfigManifestation != null && !_selectedTriggerConfiguration.AuditTriggerIds.Contains(differentAuditConfigManifestation.Configuration.Id))
                    {
                        _selectedTriggerConfiguration.AuditTriggerIds.Add(differentAuditConfigManifestation.Configuration.Id);
                    }
                }

                // Mode == Mode.Edit is passed as is; in this class Edit mode is entered only by
                // NewTriggerConfiguration.
                _triggerConfigurationManagerBC.TriggerConfigurationPostSave(_selectedTriggerConfiguration, Mode == Mode.Edit, clonedTrigger);
            }

            UpdateCommands();

            return result;
        }

        /// <summary>
        /// In Edit mode, entered by NewTriggerConfiguration, discarding removes the configuration
        /// from the local list. Otherwise the base discard runs and the rows are rebuilt, since
        /// they are not bound to the model.
        /// </summary>
        public override void DiscardChanges()
        {
            if (Mode == Mode.Edit)
            {
                RemoveTriggerConfiguration();
            }
            else
            {
                base.DiscardChanges();
                PopulateTriggers();
            }
        }

        /// <summary>
        /// In Edit mode only a local removal after confirmation: PostDelete is called with an empty
        /// rule list, so it reaches RemoveTriggerConfiguration. In any other mode the base delete
        /// runs.
        /// </summary>
        protected override void Delete()
        {
            if (Mode == Mode.Edit)
            {
                if (DisplayDeleteConfirmation() == MessageBoxEx.ResultValue.OK)
                {
                    PostDelete(new ResultInfo(new List<BrokenRule>()));
                }
            }
            else
            {
                base.Delete();
            }
        }

        /// <summary>
        /// The local list is updated only when the delete result carries no error.
        /// </summary>
        protected override void PostDelete(ResultInfo resultInfo)
        {
            base.PostDelete(resultInfo);
            if (!resultInfo.HasError)
            {
                RemoveTriggerConfiguration();
            }
        }
        #endregion public method

        /// <summary>
        /// Exposes the selected configuration as this view model's model.
        /// </summary>
        protected override object GetModel()
        {
            return _selectedTriggerConfiguration;
        }

        /// <summary>
        /// Copies the output scheme's display name, and its image when present, into the report
        /// action when runtime data for its scheme ID is found. Otherwise the name and image stay
        /// as they were and the error message is dropped.
        /// </summary>
        private void GetReportingRuntimeData(ReportAction reportAction)
        {
            if (reportAction != null)
            {
                SelectionRuntimeData runtimeData;
                if (SelectionRuntimeData.TryGetSelectionRuntimeData(reportAction.OutputSchemesId, out runtimeData, out var errorMessage))
                {
                    reportAction.OutputSchemeName = runtimeData.Name;

                    if (runtimeData.Image != null)
                    {
                        // The image is cast to BitmapSource and stored as bytes on the action.
                        reportAction.OutputSchemeImage = ImageHelper.ConvertImageToByteArray((BitmapSource)runtimeData.Image);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads from the manager: the controller refreshes its cached models, each configuration
        /// is realized, and report actions get fresh runtime data before the clone list is rebuilt.
        /// The selection is cleared while the clone list is rebuilt and then restored by Id,
        /// falling back to the first configuration. Rows are rebuilt and HasChanges reset last.
        /// </summary>
        public void Refresh()
        {
            var selectedTriggerConfigurations = _triggerConfigurationManagerBC.GetAllItems(typeof(Facility), _facility.Id) as IEnumerable<TriggerConfiguration>;

            _controller.RefreshModels(selectedTriggerConfigurations, this);

            foreach (var item in selectedTriggerConfigurations)
            {
                _triggerConfigurationManagerBC.RealizeTriggerConfiguration(item);
                if (item.ActionType == ActionType.Report)
                {
                    GetReportingRuntimeData(item.ReportAction);
                }
            }

            var currentlySelected = _selectedTriggerConfiguration;
            SelectedTriggerConfiguration = null;
            _controller.RefreshCloneListFromCacheList(selectedTriggerConfigurations, _triggerConfigurations);
            SelectedTriggerConfiguration = _triggerConfigurations.FirstOrDefault(x => x.Id == currentlySelected.Id) ?? _triggerConfigurations.FirstOrDefault();
            PopulateTriggers();
            HasChanges = false;
        }

        /// <summary>
        /// Group-type levels are skipped entirely when the controller does not use project groups.
        /// Any level is also skipped when the facility suppresses a group type named by the enum
        /// member's ToString text. Relies on _facility and _controller being set.
        /// </summary>
        private void AddBusinessObjectTypeToListIfNotSuppressed(IList<BusinessObjectType> list, BusinessObjectType businessObjectType)
        {
            if (businessObjectType == BusinessObjectType.ProjectGroupType || businessObjectType == BusinessObjectType.OrderGroupType)
            {
                if (!_controller.UseProjectGroups) return;
            }

            if (!new FeatureSuppressionSettingsHelper().IsGroupTypeSuppressed(_facility.Id, _controller.SuppressibleFeatures, businessObjectType.ToString(), FeatureSuppressionLevel.GroupType))
            {
                list.Add(businessObjectType);
            }
        }

        /// <summary>
        /// Runs only when CancelChanges returns false. Edit mode is entered before the new
        /// configuration is added, which disables this command and turns on the type setters'
        /// prompts. The configuration starts with action None and this facility's ID. HasChanges is
        /// set before selection, and the accepted selection is updated last so a following
        /// SelectionChanged sees nothing to do.
        /// </summary>
        private void NewTriggerConfiguration()
        {
            if (!CancelChanges())
            {
                Mode = Mode.Edit;
                UpdateCommands();

                TriggerConfiguration newTrigger = new TriggerConfiguration { ActionType = ActionType.None };
                TriggerConfigurations.Add(newTrigger);

                newTrigger.FacilitiesId = _facility.Id;

                // PopulateTriggers re-adds this action type only when a configuration that already
                // uses it is shown.
                if (!_isCommunicateWithProductionValid)
                {
                    _actionTypes.Remove(ActionType.CommunicateWithProduction);
                }

                HasChanges = true;
                SelectedTriggerConfiguration = newTrigger;
                PopulateTriggers();
                _currentlySelectedTriggerConfiguration = _selectedTriggerConfiguration;
                IsNameTextBoxFocused = true;
            }
        }

        /// <summary>
        /// Leaves Edit mode first, so resetting the action type to None cannot raise the
        /// confirmation prompt. It then drops the selected configuration from the local list,
        /// selects the first remaining one and rebuilds its rows. Nothing is removed through the
        /// manager here.
        /// </summary>
        private void RemoveTriggerConfiguration()
        {
            Mode = Mode.View;

            SelectedActionType = ActionType.None;
            _triggerConfigurations.Remove(_selectedTriggerConfiguration);
            SelectedTriggerConfiguration = _triggerConfigurations.FirstOrDefault();
            PopulateTriggers();
            _currentlySelectedTriggerConfiguration = _selectedTriggerConfiguration;
            UpdateCommands();
        }

        /// <summary>
        /// Appends an empty row of the requested kind and selects it. Tracking point rows get the
        /// business levels for the current action type. Action types outside that switch, such as
        /// Agility, add no row, though the last existing row is still selected. HasChanges becomes
        /// true except when the audit dialog returns nothing.
        /// </summary>
        private void AddTriggers(ProductionTriggerType? trigger)
        {
            if (trigger != null)
            {
                bool hasChanges = true;
                if (trigger != null)
                {
                    switch (trigger.Value)
                    {
                        case ProductionTriggerType.TrackingPointTrigger:
                            {
                                switch (SelectedActionType)
                                {
                                    case ActionType.CommunicateWithProduction:
                                        {
                                            _triggers.Add(new DisplayTrackingPointTrigger(_productionBusinessLevels, _clonedGroups));
                                            break;
                                        }
                                    case ActionType.Recost:
                                        _triggers.Add(new DisplayTrackingPointTrigger(_recostableBusinessLevels, _clonedGroups));
                                        break;
                                    case ActionType.Report:
                                        _triggers.Add(new DisplayTrackingPointTrigger(_allBusinessLevels, _clonedGroups));
                                        break;
                                    case ActionType.NotifyUsers:
                                        _triggers.Add(new DisplayTrackingPointTrigger(_allBusinessLevels, _clonedGroups));
                                        break;
                                    case ActionType.None:
                                        _triggers.Add(new DisplayTrackingPointTrigger(_allBusinessLevels, _clonedGroups));
                                        break;
                                }

                                SelectedTrigger = _triggers.LastOrDefault();
                                break;
                            }
                        case ProductionTriggerType.SchedulingUnitsTrigger:
                            {
                                DisplaySchedulingUnitsTrigger trigg = new DisplaySchedulingUnitsTrigger(_calendarUnits);
                                _triggers.Add(trigg);
                                SelectedTrigger = trigg;
                                break;
                            }
                        case ProductionTriggerType.OrderTransactionStatusTrigger:
                            {
                                DisplayOTStatusTrigger trigg = new DisplayOTStatusTrigger(SelectedActionType == ActionType.CommunicateWithProduction, _oTStatuses);
                                _triggers.Add(trigg);
                                SelectedTrigger = trigg;
                                break;
                            }
                        case ProductionTriggerType.GroupTypeTrigger:
                            {
                                DisplayGroupTypeTrigger trigg = new DisplayGroupTypeTrigger(_groupTypes);

                                _triggers.Add(trigg);
                                SelectedTrigger = trigg;
                                break;
                            }
                        case ProductionTriggerType.StructureCategoryTrigger:
                            {
                                DisplayStructureCategoryTrigger trigg = new DisplayStructureCategoryTrigger(_structureCategories);

                                _triggers.Add(trigg);
                                SelectedTrigger = trigg;
                                break;
                            }
                        case ProductionTriggerType.DataTrigger:
                            {
                                DisplayDataTrigger trigg = new DisplayDataTrigger();

                                _triggers.Add(trigg);
                                SelectedTrigger = trigg;

                                OnPropertyChanged(() => IsDataTriggerValid);

                                break;
                            }
                        case ProductionTriggerType.AuditTrigger:
                            {
                                // One row is added per returned property whose configuration ID is
                                // not already some row's AuditPropertyId. Picking only existing
                                // properties adds nothing but still marks changes.
                                var releaseTriggers = _adminDialogService.ShowSelectAuditPropertyDialog();
                                if (releaseTriggers.Any())
                                {
                                    foreach (var info in releaseTriggers)
                                    {
                                        if (!_triggers.OfType<DisplayAuditTrigger>().Any(x => x.AuditPropertyId == info.PropertyConfiguration.Id))
                                        {
                                            DisplayAuditTrigger auditTrigger = new DisplayAuditTrigger(info);

                                            _triggers.Add(auditTrigger);
                                        }
                                    }
                                    SelectedTrigger = _triggers.LastOrDefault();
                                }
                                else
                                {
                                    hasChanges = false;
                                }
                            }
                            break;
                    }
                }
                HasChanges = hasChanges;
            }
        }

        /// <summary>
        /// An audit row takes with it every audit row sharing its PropertyPath, including hidden
        /// companion rows for the same path. IsDataTriggerValid is re-raised because removing the
        /// data row allows adding one again.
        /// </summary>
        private void RemoveTrigger()
        {
            if (_selectedTrigger != null)
            {
                if (_selectedTrigger is DisplayAuditTrigger)
                {
                    _triggers.RemoveAll(t => t is DisplayAuditTrigger &&
                                             _selectedTrigger != null &&
                                             ((DisplayAuditTrigger)t).PropertyPath.Equals(
                                             ((DisplayAuditTrigger)_selectedTrigger).PropertyPath));
                }
                else
                {
                    _triggers.Remove(_selectedTrigger);
                }
                SelectedTrigger = _triggers.FirstOrDefault();
                HasChanges = true;
            }
            OnPropertyChanged(() => IsDataTriggerValid);
        }

        /// <summary>
        /// Rebuilds the rows from the selected configuration's ID lists in a fixed order. Data
        /// options, group types, structure categories and scheduling units come first, only when a
        /// production communication action exists. Tracking points, OT statuses and audit
        /// properties follow. A lookup that finds nothing still yields a row with an empty choice,
        /// except tracking points missing from _clonedGroups, which are dropped. The first row ends
        /// up selected.
        /// </summary>
        private void PopulateTriggers()
        {
            _triggers.Clear();
            if (_selectedTriggerConfiguration != null)
            {
                if (_selectedTriggerConfiguration.ProductionCommunicationAction != null)
                {
                    OnPropertyChanged(() => IsDataTriggerValid);

                    if (SelectedTriggerConfiguration.ActionType == ActionType.CommunicateWithProduction)
                    {
                        // A configuration already using production communication must still be
                        // able to show that action type after NewTriggerConfiguration removed it.
                        if (!_actionTypes.Any(x => x == ActionType.CommunicateWithProduction))
                        {
                            _actionTypes.Add(ActionType.CommunicateWithProduction);
                        }
                    }

                    // The context decides what the rows can choose from. ProductionLevel loads
                    // project-group-type calendars with delivery group types, and ProjectLevel
                    // loads order-group-type calendars with production group types. The child
                    // levels reload calendars only and leave _groupTypes as it was.
                    switch (_selectedTriggerConfiguration.ProductionCommunicationAction.ProductionContext)
                    {
                        case ProductionMessageContext.ProductionLevel:
                            _calendarUnits.Clear();
                            _groupTypes.Clear();
                            _calendarUnits.AddRange(_calendarManagerBC.GetCalendarsCollectionForFacility(_facility.Id, BusinessObjectType.ProjectGroupType, false));
                            _groupTypes.AddRange(_deliveryGroupTypes);
                            break;
                        case ProductionMessageContext.ProjectLevel:
                            _calendarUnits.Clear();
                            _groupTypes.Clear();
                            _calendarUnits.AddRange(_calendarManagerBC.GetCalendarsCollectionForFacility(_facility.Id, BusinessObjectType.OrderGroupType, false));
                            _groupTypes.AddRange(_productionGroupTypes);
                            break;
                        case ProductionMessageContext.DesignChildLevel:
                            _calendarUnits.Clear();
                            _calendarUnits.AddRange(_calendarManagerBC.GetCalendarsCollectionForFacility(_facility.Id, BusinessObjectType.DesignTransaction, false));
                            break;
                        case ProductionMessageContext.ActualsChildLevel:
                            _calendarUnits.Clear();
                            _calendarUnits.AddRange(_calendarManagerBC.GetCalendarsCollectionForFacility(_facility.Id, BusinessObjectType.ActualsTransaction, false));
                            break;
                    }

                    // Options
                    if (_selectedTriggerConfiguration.DataTriggerOptions.Any())
                    {
                        foreach (var dataOption in _selectedTriggerConfiguration.DataTriggerOptions)
                        {
                            _triggers.Add(new DisplayDataTrigger(dataOption));
                        }
                        OnPropertyChanged(() => IsDataTriggerValid);
                    }

                    // Group Type
                    if (_selectedTriggerConfiguration.GroupTypeTriggerIds.Any())
                    {
                        foreach (var groupTypeId in _selectedTriggerConfiguration.GroupTypeTriggerIds)
                        {
                            _triggers.Add(new DisplayGroupTypeTrigger(_groupTypes, _groupTypes.FirstOrDefault(x => x.Id == groupTypeId)));
                        }
                    }

                    // Structure Category
                    if (_selectedTriggerConfiguration.StructureCategoryTriggerIds.Any())
                    {
                        foreach (var categoryId in _selectedTriggerConfiguration.StructureCategoryTriggerIds)
                        {
                            _triggers.Add(new DisplayStructureCategoryTrigger(_structureCategories, _structureCategories.FirstOrDefault(x => x.Id == categoryId)));
                        }
                    }

                    // Scheduling Unit
                    if (_selectedTriggerConfiguration.CalendarUnitsTriggerIds.Any())
                    {
                        foreach (var calndarUnitId in _selectedTriggerConfiguration.CalendarUnitsTriggerIds)
                        {
                            _triggers.Add(new DisplaySchedulingUnitsTrigger(_calendarUnits, _calendarUnits.FirstOrDefault(x => x.CalendarId == calndarUnitId)));
                        }
                    }
                }

                // Tracking Point
                if (_selectedTriggerConfiguration.TrackingPointTriggerIds.Any())
                {
                
                    foreach (var trackingPointId in _selectedTriggerConfiguration.TrackingPointTriggerIds)
                    {
                        // The owning group is searched twice, once as a test and once to fetch it;
                        // an ID found in no group produces no row.
                        if (_clonedGroups.FirstOrDefault(x => x.TrackingPointDefinitions.Any(y => y.Id == trackingPointId)) != null)
                        {
                            var group = _clonedGroups.FirstOrDefault(x => x.TrackingPointDefinitions.Any(y => y.Id == trackingPointId));
                            var pointDefinition = group.TrackingPointDefinitions.FirstOrDefault(x => x.Id == trackingPointId);

                            // When the owning group is a subgroup, it is passed as the parent
                            // argument and its own parent becomes the group. Example: point P in
                            // subgroup S under top group T gives group T, parent S, with T's
                            // business object type.
                            TrackingPointDefinitionGroup parent = null;

                            if (group.Parent != null)
                            {
                                parent = group;
                                group = parent.Parent;
                            }

                            switch (SelectedActionType)
                            {
                                case ActionType.CommunicateWithProduction:
                                    _triggers.Add(new DisplayTrackingPointTrigger(_productionBusinessLevels, _clonedGroups, group.BusinessObjectType, group, parent, pointDefinition));
                                    break;
                                case ActionType.Recost:
                                    _triggers.Add(new DisplayTrackingPointTrigger(_recostableBusinessLevels, _clonedGroups, group.BusinessObjectType, group, parent, pointDefinition));
                                    break;
                                case ActionType.Report:
                                    _triggers.Add(new DisplayTrackingPointTrigger(_allBusinessLevels, _clonedGroups, group.BusinessObjectType, group, parent, pointDefinition));
                                    break;
                                case ActionType.NotifyUsers:
                                    _triggers.Add(new DisplayTrackingPointTrigger(_allBusinessLevels, _clonedGroups, group.BusinessObjectType, group, parent, pointDefinition));
                                    break;
                                case ActionType.None:
                                    _triggers.Add(new DisplayTrackingPointTrigger(_allBusinessLevels, _clonedGroups, group.BusinessObjectType, group, parent, pointDefinition));
                                    break;
                            }
                        }
                    }
                }

                // OT Status
                if (_selectedTriggerConfiguration.TransactionStatusTriggerIds.Any())
                {
                    foreach (var oTStatusId in _selectedTriggerConfiguration.TransactionStatusTriggerIds)
                    {
                        // The status may be null when it is no longer active; the row is still
                        // added with an empty choice.
                        var otstatus = _oTStatuses.FirstOrDefault(x => x.Id == oTStatusId);
                        _triggers.Add(new DisplayOTStatusTrigger(SelectedActionType == ActionType.CommunicateWithProduction, _oTStatuses, otstatus));
                    }
                }

                // Audit Trigger
                if (_selectedTriggerConfiguration.AuditTriggerIds.Any())
                {
                    foreach (var auditTriggerId in _selectedTriggerConfiguration.AuditTriggerIds)
                    {
                        var config = _auditConfigurations.FirstOrDefault(x => x.Configuration.Id == auditTriggerId);

                        // An audit ID whose path, joined with " > ", matches a row already added
                        // becomes a hidden row. Companion IDs such as those DoSave appends are
                        // thus kept for the next save but shown once.
                        if (_triggers.Any(t => t is DisplayAuditTrigger && ((DisplayAuditTrigger)t).PropertyPath.Equals(string.Join(" > ", config.Path.SplitPath))))
                        {
                            _triggers.Add(new DisplayAuditTrigger(config) { IsVisible = false});
                        }
                        else
                        {
                            _triggers.Add(new DisplayAuditTrigger(config) );
                        }
                    }
                }
            }

            SelectedTrigger = _triggers.FirstOrDefault();
        }

        /// <summary>
        /// Acts when the selected configuration differs from the last accepted one. The previous
        /// selection is put back so CancelChanges judges the configuration holding the pending
        /// edits; when it returns true the user stays there with the name box focused. Otherwise
        /// the new selection is reapplied, its rows rebuilt, it becomes the accepted one and the
        /// view returns to View mode.
        /// </summary>
        private void SelectionChanged()
        {
            if (_currentlySelectedTriggerConfiguration != _selectedTriggerConfiguration)
            {
                var currentTriggerConfigToView = _selectedTriggerConfiguration;
                SelectedTriggerConfiguration = _currentlySelectedTriggerConfiguration;
                if (CancelChanges())
                {
                    IsNameTextBoxFocused = true;
                    return;
                }

                SelectedTriggerConfiguration = currentTriggerConfigToView;
                PopulateTriggers();
                _currentlySelectedTriggerConfiguration = currentTriggerConfigToView;
                Mode = Mode.View;

                OnPropertyChanged(() => SelectedMessageType);
            }
        }

        /// <summary>
        /// Only a scheme confirmed through the reporting selection API is stored. Its name and
        /// image are then fetched from the runtime data and the view is marked changed.
        /// </summary>
        private void SelectScheme()
        {
            Guid selectedScheme = default;
            string selectedSchemeName = default;
            if (_selectedTriggerConfiguration != null &&
                        _reportingSelectionApi.SelectScheme(out selectedScheme, out selectedSchemeName))
            {
                var reportAction = _selectedTriggerConfiguration.ReportAction;
                reportAction.OutputSchemesId = selectedScheme;

                GetReportingRuntimeData(reportAction);

                HasChanges = true;
            }
        }

        /// <summary>
        /// Runs only for actions implementing IExternalCredentialsManager. Actions that accept
        /// extended data first receive the current user's full name, or an empty string when there
        /// is no user. An error result is shown in a message box.
        /// </summary>
        private void LaunchCredentialsManager()
        {
            if (SelectedExternalAction is IExternalCredentialsManager credentialsManager)
            {
                if (SelectedExternalAction is IExternalSupportsExtendedData dataAction)
                {
                    ExternalExtendedData extendData = new ExternalExtendedData();
                    extendData.CurrentUserName = ApplicationModel.CurrentUser?.FullName ?? string.Empty;

                    dataAction.SetExtendedData(extendData);
                }

                var currentFacility = _facility.Clone() as Facility;
                Result result = null;
                // ManageCredentials runs on a new single-threaded-apartment thread, which WPF
                // windows require, and Join blocks the calling thread until it finishes.
                var thread = new Thread(() => result = credentialsManager.ManageCredentials(currentFacility.Id));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();

                if (result != null && result.HasErrors)
                {
                    MessageBoxEx.ShowErrorMessage(result.ResultMessage);
                }
            }
        }

        /// <summary>
        /// Makes the view re-query the new-configuration command, whose availability depends on
        /// Mode; call it after changing Mode.
        /// </summary>
        private void UpdateCommands()
        {
            _newTriggerConfigurationCommand.RaiseCanExecuteChanged();
        }

        #region Implementation specific to process hide/show child types for certain levels which are specified in ProductionCommunicationAction

        /// <summary>
        /// Toggles one child-level flag in MessageOptions from the row's checkbox and recomputes
        /// whether the mapped-calendars option is available. Example: options Design with the
        /// Actuals row checked become Design | Actuals.
        /// </summary>
        private void ProcessChildTypeOptions(DisplayChildTypeTemplate template)
        {
            IsNameTextBoxFocused = false;
            IsMappedCalendarsOnlyOptionValid = false;
            var opts = SelectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions;
            if (template.ShouldProcess)
            {
                opts |= template.MessageOption;
            }
            else
            {
                opts &= ~template.MessageOption;
            }

            // For ProductionLevel the option follows the actuals flag and for ProjectLevel the
            // sales-agreement flag. For any other context the general check below runs last and
            // overrides, so under ActualsChildLevel any of the design, actuals or sales-agreement
            // flags enables it.
            if (_selectedBusinessObjectType == ProductionMessageContext.ActualsChildLevel)
            {
                IsMappedCalendarsOnlyOptionValid =
                    opts.HasFlag(ProductionMessageOptions.DesignChildLevel);
            }

            if (_selectedBusinessObjectType == ProductionMessageContext.ProductionLevel)
            {
                IsMappedCalendarsOnlyOptionValid =
                    opts.HasFlag(ProductionMessageOptions.ActualsChildLevel);
            }

            if (_selectedBusinessObjectType == ProductionMessageContext.ProjectLevel)
            {
                IsMappedCalendarsOnlyOptionValid =
                    opts.HasFlag(ProductionMessageOptions.SalesAgreementChildLevel);
            }

            if (_selectedBusinessObjectType != ProductionMessageContext.ProductionLevel &&
                _selectedBusinessObjectType != ProductionMessageContext.ProjectLevel)
            {
                IsMappedCalendarsOnlyOptionValid =
                    opts.HasFlag(ProductionMessageOptions.DesignChildLevel) ||
                    opts.HasFlag(ProductionMessageOptions.ActualsChildLevel) ||
                    opts.HasFlag(ProductionMessageOptions.SalesAgreementChildLevel);
            }

            // An already set OnlyProcessMappedCalendars flag keeps the option available whatever
            // the child flags are.
            if (opts.HasFlag(ProductionMessageOptions.OnlyProcessMappedCalendars))
            {
                IsMappedCalendarsOnlyOptionValid = true;
            }

            SelectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions = opts;
        }

        /// <summary>
        /// Rebuilds the six child rows with their checked state taken from MessageOptions. For
        /// production communication it narrows _productionBusinessLevels and _groupTypes to the
        /// selected context and reloads calendars for the first remaining level.
        /// IsChildTypeAvailable is reset to false before the filter is set again, so filtering can
        /// raise it.
        /// </summary>
        private void InitializeChildTemplatesView()
        {
            var opts = SelectedTriggerConfiguration.ProductionCommunicationAction.MessageOptions;
            if (_selectedTriggerConfiguration.ProductionCommunicationAction != null)
            {
                _selectedLevelChildTypeTemplate.Clear();
                _selectedLevelChildTypeTemplate.Add(new DisplayChildTypeTemplate(ProductionLevelChildType.WorkOrderChildLevel, opts.HasFlag(ProductionMessageOptions.WorkOrderChildLevel), ProductionMessageOptions.WorkOrderChildLevel));
                _selectedLevelChildTypeTemplate.Add(new DisplayChildTypeTemplate(ProductionLevelChildType.OrderChildLevel, opts.HasFlag(ProductionMessageOptions.OrderChildLevel), ProductionMessageOptions.OrderChildLevel));
                _selectedLevelChildTypeTemplate.Add(new DisplayChildTypeTemplate(ProductionLevelChildType.ProjectLevel, opts.HasFlag(ProductionMessageOptions.ProjectChildLevel), ProductionMessageOptions.ProjectChildLevel));
                _selectedLevelChildTypeTemplate.Add(new DisplayChildTypeTemplate(ProductionLevelChildType.DesignChildLevel, opts.HasFlag(ProductionMessageOptions.DesignChildLevel), ProductionMessageOptions.DesignChildLevel));
                _selectedLevelChildTypeTemplate.Add(new DisplayChildTypeTemplate(ProductionLevelChildType.SalesAgreementLevel, opts.HasFlag(ProductionMessageOptions.SalesAgreementChildLevel), ProductionMessageOptions.SalesAgreementChildLevel));
                _selectedLevelChildTypeTemplate.Add(new DisplayChildTypeTemplate(ProductionLevelChildType.ActualsChildLevel, opts.HasFlag(ProductionMessageOptions.ActualsChildLevel), ProductionMessageOptions.ActualsChildLevel));

                if (_selectedTriggerConfiguration.ActionType == ActionType.CommunicateWithProduction)
                {
                    _groupTypes.Clear();
                    _productionBusinessLevels.Clear();

                    switch (SelectedBusinessObjectType)
                    {
                        case ProductionMessageContext.ActualsChildLevel:
                            AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.ActualsTransaction);
                            break;
                        case ProductionMessageContext.ProjectLevel:
                            AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.Project);
                            _groupTypes.AddRange(_productionGroupTypes);
                            break;
                        case ProductionMessageContext.DesignChildLevel:
                            AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.DesignTransaction);
                            break;
                        case ProductionMessageContext.ProductionLevel:
                            AddBusinessObjectTypeToListIfNotSuppressed(_productionBusinessLevels, BusinessObjectType.Order);
                            _groupTypes.AddRange(_deliveryGroupTypes);
                            break;
                    }

                    _calendarUnits.Clear();
                    // When no level remains, because the context is not one of the four handled or
                    // the level is suppressed, FirstOrDefault passes the enum's default value.
                    _calendarUnits.AddRange(_calendarManagerBC.GetCalendarsCollectionForFacility(_facility.Id, _productionBusinessLevels.FirstOrDefault(), false));
                }
            }

            // GetDefaultView returns the same view for the same collection, and setting its Filter
            // makes it refresh through IsChildTemplateShown.
            LevelChildTypeTemplate = (ListCollectionView)CollectionViewSource.GetDefaultView(_selectedLevelChildTypeTemplate);
            IsChildTypeAvailable = false;

            IsMappedCalendarsOnlyOptionValid = opts.HasFlag(ProductionMessageOptions.OnlyProcessMappedCalendars);
            _levelChildTypeTemplate.Filter = new Predicate<object>(IsChildTemplateShown);
        }

        /// <summary>
        /// A filter with a side effect. For Schedule messages, DesignChildLevel shows every row,
        /// ActualsChildLevel all but work order, ProjectLevel only sales agreement and
        /// ProductionLevel only actuals. For Message messages, DesignChildLevel shows work order,
        /// order and project, ActualsChildLevel project and order, and other contexts hide all
        /// rows. Any row reaching the end, or in that Message default, is hidden and sets
        /// IsChildTypeAvailable.
        /// </summary>
        private bool IsChildTemplateShown(object obj)
        {
            if (obj is DisplayChildTypeTemplate template)
            {
                if (_selectedMessageType == ProductionMessageType.Schedule)
                {
                    switch (_selectedBusinessObjectType)
                    {
                        case ProductionMessageContext.DesignChildLevel:
                            return true;
                        case ProductionMessageContext.ActualsChildLevel:
                            return (template.ChildType == ProductionLevelChildType.DesignChildLevel ||
                                    template.ChildType == ProductionLevelChildType.ProjectLevel ||
                                    template.ChildType == ProductionLevelChildType.ActualsChildLevel ||
                                    template.ChildType == ProductionLevelChildType.OrderChildLevel ||
                                    template.ChildType == ProductionLevelChildType.SalesAgreementLevel);
                        case ProductionMessageContext.ProjectLevel:
                            return template.ChildType == ProductionLevelChildType.SalesAgreementLevel;
                        case ProductionMessageContext.ProductionLevel:
                            return template.ChildType == ProductionLevelChildType.ActualsChildLevel;
                    }
                }

                if (_selectedMessageType == ProductionMessageType.Message)
                {
                    switch (_selectedBusinessObjectType)
                    {
                        case ProductionMessageContext.DesignChildLevel:
                            return
                                template.ChildType ==
                                    ProductionLevelChildType.WorkOrderChildLevel ||
                                template.ChildType ==
                                    ProductionLevelChildType.OrderChildLevel ||
                                template.ChildType ==
                                    ProductionLevelChildType.ProjectLevel;
                        case ProductionMessageContext.ActualsChildLevel:
                            return template.ChildType == ProductionLevelChildType.ProjectLevel || template.ChildType == ProductionLevelChildType.OrderChildLevel;
                        case ProductionMessageContext.ProjectLevel:
                            {
                                IsChildTypeAvailable = true;
                                return false;
                            }
                        default:
                            IsChildTypeAvailable = true;
                            return false;
                    }
                }
            }

            IsChildTypeAvailable = true;
            return false;
        }


        /// <summary>
        /// Undefined counts as Design: selecting the design radio button writes Design into the
        /// external action through IsDesignExportSelected. Any other type leaves both buttons as
        /// they are.
        /// </summary>
        private void UpdateExportDataTypeRadioButtons(ExportDataType selectedExportDataType)
        {
            if (selectedExportDataType == ExportDataType.Design || selectedExportDataType == ExportDataType.Undefined)
            {
                IsDesignExportSelected = true;
            }
            else if (selectedExportDataType == ExportDataType.ActualsByTruss)
            {
                IsActualsByTrussExportSelected = true;
            }
        }


        /// <summary>
        /// Parses the stored conditions XML into a query and looks up metadata for the business
        /// object that the calendar service names for the notification's conditions level. It then
        /// opens the conditions builder on that query. Only a true dialog result writes the rebuilt
        /// XML back and marks changes; with no matching metadata nothing opens.
        /// </summary>
        private void EditConditions()
        {
            var query = MetadataParser.GetPacketFromXML(
                _selectedTriggerConfiguration.NotifyUsersAction.Conditions, false);
            var businessObjectMetadata = GetBusinessObjectMetadataForSchedulingLevel();

            if (businessObjectMetadata != null)
            {
                var result = _calendarService.ShowConditionsBuilderDialog(query, businessObjectMetadata,
                    "Edit Conditions");
                if (result != null && (bool) result)
                {
                    _selectedTriggerConfiguration.NotifyUsersAction.Conditions = query.BuildXML(false);
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Matches by exact, case-sensitive Name against the metadata loaded in the constructor,
        /// returning null when none matches.
        /// </summary>
        private BusinessObjectMetadata GetBusinessObjectMetadataForSchedulingLevel()
        {
            var businessObjectName = _calendarService.GetSchedulingBusinessObjectName(_selectedTriggerConfiguration
                .NotifyUsersAction.ConditionsLevel);
            return _businessObjectsView.Cast<BusinessObjectMetadata>()
                .FirstOrDefault(x => x.Name.Equals(businessObjectName));
        }

        #endregion Implementation specific to process hide/show child types for certain levels which are specified in ProductionCommunicationAction

        /// <summary>
        /// After the user confirms, the validation runs on the progress dialog's BackgroundWorker,
        /// on a thread-pool thread. The worker is started before ShowDialog, which blocks until the
        /// dialog closes.
        /// </summary>
        private void ValidateAction()
        {
            if (MessageBoxEx.ShowWarningMessage(Resource.Agility_ValidatePartCodesWarning, MessageBoxEx.MessageBoxExButton.OKCancel)
                == MessageBoxEx.ResultValue.OK)
            {
                // Create & show progress dialog.
                ProgressDialogWindowViewModelInitArgs progressDialogData =
                    new ProgressDialogWindowViewModelInitArgs(
                        Resource.Agility_ValidatePartCodesTitle,
                        Resource.Agility_ValidatePartCodesTitle,
                        true, false);
                IProgressDialogWindowViewModel progressView = _commonDialogService.CreateProgressDialog(progressDialogData,
                    ValidateActionBackgroundWorkerDoWork, null, null);
                progressView.BackgroundWorker.RunWorkerAsync();
                progressView.View.ShowDialog();
            }
        }

        /// <summary>
        /// Runs off the UI thread. It fetches material item data for the facility through the
        /// management API and hands it to the action's Validate, reading only
        /// SelectedExternalAction from this view model.
        /// </summary>
        private void ValidateActionBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            if (SelectedExternalAction is IValidateAction validateAction)
            {
                var managementProductionApi = ManagementAPIFactory.Create<IManagementProductionAPI>();

                Facility currentFacility = _facility.Clone() as Facility;
                validateAction.Validate(managementProductionApi.GetMaterialsItemData(currentFacility.Id), currentFacility.Id);
            }
        }

        /// <summary>
        /// Adds the scheme's key, or Guid.Empty for null, and fills it with the dates the material
        /// service returns for that scheme; a null scheme is passed to the service as is.
        /// </summary>
        private void PopulateMaterialCostEffectiveDates(MaterialCostSchemeHandle materialCostScheme)
        {
            Guid id = materialCostScheme?.Id ?? Guid.Empty;
            _materialCostEffectiveDates.Add(id, new List<string>());
            _materialCostEffectiveDates[id].AddRange(_materialService.GetMaterialCostEffectiveDates(materialCostScheme));
        }

        /// <summary>
        /// Instantiates the IExternalAction types found in matching assemblies of the application's
        /// root folder. It then appends those from the remote folder when one is configured and
        /// exists. Callers compare the results by ActionId, not by reference.
        /// </summary>
        IEnumerable<IExternalAction> GetExternalActions()
        {
            IEnumerable<IExternalAction> externalActions = TypeSearcher.GetInstancesFromRootFolder<IExternalAction>(_externalAssemblies) as List<IExternalAction>;
            //adding the remote actions, if a remote assemblies location is configured
            if (_isRemoteTriggerMapped && Directory.Exists(_remoteAssembliesLocation))
            {
                IEnumerable<IExternalAction> remoteExternalActions = TypeSearcher.GetInstances<IExternalAction>(_remoteAssembliesLocation, _externalAssemblies);

                // A null result from either scan is treated as an empty sequence before the two
                // are concatenated.
                externalActions = (externalActions ?? Enumerable.Empty<IExternalAction>())
                    .Concat(remoteExternalActions ?? Enumerable.Empty<IExternalAction>());
            }

            return externalActions;
        }

        /// <summary>
        /// Scans the plugins again and returns the action whose ActionId matches the stored
        /// external action, or null when no discovered plugin provides it.
        /// </summary>
        private IExternalAction GetSelectedExternalAction()
        {
            return GetExternalActions().FirstOrDefault(a => a.ActionId == _selectedTriggerConfiguration.ExternalAction.ActionId);
        }
    }
}
