/*
 * Backs the structure overview screen of an order. It edits one cloned structure taken from the
 * controller's selection and keeps the structure's pricing, facilities, vendors, notes,
 * multi-family phase and level, and reference in step. The constructor wires commands and event
 * subscriptions, loads associates, notes and user-defined values, reads privileges, and selects
 * facilities, phase and level; Cleanup later removes those subscriptions and the audit resolver
 * delegates. Most property setters write straight into the structure inside an audit context taken
 * before the write. Reference, job number, elevation and category changes update the model file
 * path and save the shell; a reference change also renames groups under locks and refreshes file
 * locations on a background worker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.Services;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters.AssociateNameResolver;
using LormeNix.Infrastructure.AuditTracking.Formatters.FacilityIdResolver;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.Management.Common.UI;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ModelApp.Interfaces;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.Integration;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Orders;
using LormeNix.Projects.UI.Policies;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.PersonnelDetails;
using LormeNix.Projects.UI.Shared.UserDefinedValues;
using Prism.Commands;
using Prism.Events;
using InquiriesQuotesOrdersService = LormeNix.Projects.UI.Services.InquiriesQuotesOrdersService;

namespace LormeNix.Projects.UI.Structures
{
    /// <summary>
    /// Also exposes its audit manager as a history records container, and releases subscriptions
    /// and audit hooks in Cleanup.
    /// </summary>
    public sealed class StructuresOverviewViewModel : OverviewWithPricingViewModel, IHistoryRecordsContainerProvider, ICleanupable
    {
        /// <summary>
        /// Milliseconds the reference-change flow sleeps after starting the background worker
        /// before deciding whether to show the progress dialog; set to 250 in the constructor.
        /// </summary>
        private readonly int TimeToWaitForBackgroundWorkerToWork;
        private readonly AuditManager _auditManager;
        private readonly ICommonDialogService _commonDialogService;
        private readonly Func<FormulaPickerViewModel> _formulaPicker;
        private readonly CustomerDetailsUCViewModel _customerDetailsViewModel;
        private readonly StructureService _structureService;
        private readonly SchedulingDetailsGridUCViewModel _schedulingDetailsGridUCViewModel;
        private readonly AttachmentPathUpdater _attachmentUpdater;
        private readonly Facility _facility;
        private readonly FacilityRelationUpdateService _facilityRelationUpdateService;
        private readonly ManufacturingFacilityService _manufacturingFacilityService;
        private readonly RecostService _recostService;
        private readonly InquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
        private readonly IOnlineMapsService _onlineMapsService;
        private readonly DelegateCommand _structureReferenceChangedCommand;
        private readonly DelegateCommand _structureCategoryChangedCommand;
        private readonly DelegateCommand _refreshUserDefinedValuesCommand;
        private readonly DelegateCommand _addAssociatedCompanyCommand;
        private readonly DelegateCommand<IList> _removeAssociateCompanyCmd;
        private readonly DelegateCommand _moveUpVendorCommand;
        private readonly DelegateCommand _moveDownVendorCommand;
        private readonly DelegateCommand<VendorViewModel> _associatedCompanyDoubleClickCommand;
        private readonly DelegateCommand<KeyValuePair<Guid, ContactModel>?> _contactChangedCommand;
        private readonly DelegateCommand<string> _sendEmailCommand;
        private readonly DelegateCommand _structureJobNumberChangedCommand;
        private readonly DelegateCommand _structureElevationChangedCommand;
        /// <summary>
        /// Cached current order transaction from the controller; used for invoicing, numbering ids,
        /// customer lookups and model path updates.
        /// </summary>
        private readonly OrderTransaction _orderTransaction;
        /// <summary>
        /// The cloned selected entity from the controller; every edit on this screen goes to this
        /// instance, and the Structure property returns it.
        /// </summary>
        private readonly Structure _structure;
        private readonly SubscriptionToken _pricingChangedToken;
        private readonly SubscriptionToken _tokenDetailsChangeEvent;
        private readonly SubscriptionToken _tokenStructureDetailsChangeEvent;
        /// <summary>
        /// Display strings of every JobNumberType value, filled once in the constructor for the job
        /// number picker.
        /// </summary>
        private readonly List<string> _jobNumberTypeNames;
        private readonly ListCollectionView _structureCategoriesView;
        private readonly UserDefinedValuesHelper _userDefinedValuesHelper;
        private readonly IQueryManagerBC _queryManagerBC;
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly ObservableCollection<VendorViewModel> _vendorCollection;
        /// <summary>
        /// Numbering system manager used for the structure reference: checking, cancelling,
        /// generating and recording sequence numbers.
        /// </summary>
        private readonly NumberingSystemManagerBC _nsmbc;
        /// <summary>
        /// Numbering system that generates structure references for the project's facility; fixed
        /// for the life of the view model.
        /// </summary>
        private readonly NumberingSystem _numberingSystem;
        /// <summary>
        /// True only when the user holds Update on EditThirdPartyReference; the ThirdPartyReference
        /// setter ignores writes otherwise.
        /// </summary>
        private readonly bool _canEditThirdPartyReference;
        /// <summary>
        /// Rebuilt when the design facility changes, so personnel details follow the newly chosen
        /// facility.
        /// </summary>
        private IEnumerable<PersonnelDetailWrapper> _personnelDetails;
        private string _orderTransactionCustomerName;
        private string _jobNumberDisplay;
        private string _detailsGroupBoxName;
        /// <summary>
        /// Reference held before the latest reference change; StructureReferenceChanged turns it
        /// into a literal regex to rewrite group references, then stores the new one.
        /// </summary>
        private string _previousStructureReference;
        private string _thirdPartyReference;
        /// <summary>
        /// Shared with the background worker: set true before the worker starts and false by
        /// UpdateReferencesBackgroundWorkerDoWork when it ends, so the UI thread can tell whether
        /// the work already finished.
        /// </summary>
        private bool _isBackgroundWorkerWorking;
        private bool _isThirdPartyReferenceVisible;
        private bool _isChangeFacilityDesignationsEnabled;
        private decimal _taxAmount;
        private decimal _totalPrice;
        private decimal _totalContractPrice;
        private bool _isReferenceEditable;
        private bool _isSentToProduction;
        /// <summary>
        /// These three selections are filled in the constructor, but the public Selected*Facility
        /// getters look the facility up from the structure's ids instead.
        /// </summary>
        private IdValuePair _selectedManufacturingFacility;
        private IdValuePair _selectedDesignFacility;
        private IdValuePair _selectedShippingFacility;
        private VendorViewModel _selectedVendor;
        private readonly IMultiFamilyPhaseManagerBC _multiFamilyPhaseManagerBC;
        private readonly IMultiFamilyLevelManagerBC _multiFamilyLevelManagerBC;
        private readonly IPersonnelDetailsFactory _personnelDetailsFactory;
        private readonly IModelFileReader _modelFileReader;
        private IList<MultiFamilyPhase> _phases;
        private IList<MultiFamilyLevel> _levels;
        private MultiFamilyPhase _selectedPhase;
        private MultiFamilyLevel _selectedLevel;
        /// <summary>
        /// Last job number display that triggered a model path update and save;
        /// StructureJobNumberChanged compares against it to skip repeats.
        /// </summary>
        private string _previousJobNumber;
        private readonly ObservableCollection<ProjectNote> _projectNoteCollection;

        public StructuresOverviewViewModel(IEventAggregator eventAggregator,
            IProjectsController controller,
            ICommonDialogService commonDialogService,
            AuditManager auditManager,
            CustomerDetailsUCViewModel customerDetailsViewModel,
            SystemConfigurationService systemConfigurationService,
            SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel,
            StructureService structureService,
            AttachmentPathUpdater updater,
            Func<FormulaPickerViewModel> formulaPicker,
            IQueryManagerBC queryManagerBC,
            IFacilityManagerBC facilityManagerBC,
            ManufacturingFacilityService manufacturingFacilityService,
            Func<RecostService> recostServiceCreator,
            InquiriesQuotesOrdersService inquiriesQuotesOrdersService,
            UserDefinedValuesHelper userDefinedValuesHelper,
            IMultiFamilyPhaseManagerBC multiFamilyPhaseManagerBC,
            IMultiFamilyLevelManagerBC multiFamilyLevelManagerBC,
            IPersonnelDetailsFactory personnelDetailsFactory,
            IModelFileReader modelFileReader,
            IOnlineMapsService onlineMapsService) : base(eventAggregator, controller, structureService)
        {
            // Fields are assigned before any method that reads them; for example,
            // InitializeAssociates fills _orderTransactionCustomerName, which is copied to the
            // customer details further down.
            TimeToWaitForBackgroundWorkerToWork = 250;
            _facilityRelationUpdateService = new FacilityRelationUpdateService();
            _jobNumberTypeNames = new List<string>();
            _vendorCollection = new ObservableCollection<VendorViewModel>();
            _isBackgroundWorkerWorking = true;
            _isThirdPartyReferenceVisible = true;
            _phases = new List<MultiFamilyPhase>();
            _levels = new List<MultiFamilyLevel>();
            _projectNoteCollection = new ObservableCollection<ProjectNote>();
            ManufacturingFacilities = new List<IdValuePair>();
            DesignFacilities = new List<IdValuePair>();
            ShippingFacilities = new List<IdValuePair>();
            AllDesignManufacturingAndShippingFacilities = new HashSet<IdValuePair>();
            _commonDialogService = commonDialogService;
            _inquiriesQuotesOrdersService = inquiriesQuotesOrdersService;
            _auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            // The audit auditor asks this delegate for the facility id while building records;
            // Cleanup clears it again.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
            _customerDetailsViewModel = customerDetailsViewModel;
            _schedulingDetailsGridUCViewModel = schedulingDetailsGridUCViewModel;
            _structureService = structureService;
            _attachmentUpdater = updater;
            _formulaPicker = formulaPicker;
            _queryManagerBC = queryManagerBC;
            _facilityManagerBC = facilityManagerBC;
            _orderTransaction = controller.CachedCurrentOrderTransaction;
            _manufacturingFacilityService = manufacturingFacilityService;
            // The recost service comes from a factory, so each view model creates its own
            // instance.
            _recostService = recostServiceCreator();
            _multiFamilyPhaseManagerBC = multiFamilyPhaseManagerBC;
            _multiFamilyLevelManagerBC = multiFamilyLevelManagerBC;
            _personnelDetailsFactory = personnelDetailsFactory;
            _modelFileReader = modelFileReader;
            _onlineMapsService = onlineMapsService;
            // Works on the controller's cloned entity rather than the stored one.
            _structure = (Structure)((ISelectionContainer)_controller).ClonedSelectedEntity;
            _facility = _controller.CachedCurrentProject.Facility;
            _structureCategoriesView = systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.Structure);
            _structureReferenceChangedCommand = new DelegateCommand(StructureReferenceChanged);
            _structureCategoryChangedCommand = new DelegateCommand(StructureCategoryChanged);
            _refreshUserDefinedValuesCommand = new DelegateCommand(RefreshUserDefinedValues);
            _addAssociatedCompanyCommand = new DelegateCommand(AddVendor);
            _removeAssociateCompanyCmd = new DelegateCommand<IList>(RemoveAssociateCompany);
            _moveDownVendorCommand = new DelegateCommand(MoveDownVendor, CanMoveDown);
            _moveUpVendorCommand = new DelegateCommand(MoveUpVendor, CanMoveUp);
            _associatedCompanyDoubleClickCommand = new DelegateCommand<VendorViewModel>(EditAssociatedCompany);
            _contactChangedCommand = new DelegateCommand<KeyValuePair<Guid, ContactModel>?>(ContactChanged);
            _sendEmailCommand = new DelegateCommand<string>(commonDialogService.SendEmail);
            _structureJobNumberChangedCommand = new DelegateCommand(StructureJobNumberChanged);
            _structureElevationChangedCommand = new DelegateCommand(StructureElevationChanged);
            _nsmbc = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
            _numberingSystem = _nsmbc.GetNumberingSystemUsedForGeneratingReference(_facility, CategoryType.Structure);
            // Fills the job number type names in enum order, using the same display strings that
            // the JobNumberDisplay setter compares against.
            foreach (JobNumberType type in Enum.GetValues(typeof(JobNumberType)))
            {
                _jobNumberTypeNames.Add(EnumToDisplayConverter.ToDisplayString(type));
            }

            // All three subscriptions run on the UI thread and are held strongly
            // (keepSubscriberReferenceAlive is false, so Prism holds weak references); the filters
            // limit pricing and data events to this shell, and the third to DataChangedEvent
            // payloads that are this same structure by Id.
            _pricingChangedToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(OnRecalc, ThreadOption.UIThread, false, args => args.ShellId == ShellId);
            _tokenDetailsChangeEvent = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChanged, ThreadOption.UIThread, false, args => args.ShellId == ShellId);
            // Both DataChangedEvent subscriptions can fire for one event: the first for anything
            // in this shell, this one for any publication carrying this structure, regardless of
            // shell.
            _tokenStructureDetailsChangeEvent = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnStructureDetailsChanged, ThreadOption.UIThread, false, args =>
            {
                if (args.Data != null)
                {
                    if (args.Data is Structure structure)
                    {
                        return structure.Id == _structure.Id;
                    }
                }

                return false;
            });

            InitializeAssociates();
            InitializeProjectNoteCollection();

            // Seeds the previous reference so the first reference change can find and replace the
            // old text in group references.
            _previousStructureReference = Structure.Reference;
            _customerDetailsViewModel.CustomerName = _orderTransactionCustomerName;
            // The helper gets the audit manager before RefreshUserDefinedValues uses it to assign
            // values to the structure.
            _userDefinedValuesHelper = userDefinedValuesHelper;
            _userDefinedValuesHelper.AuditManager = _auditManager;
            RefreshUserDefinedValues();
            _personnelDetails = _personnelDetailsFactory.Create(BusinessObjectType.Structure, _auditManager);
            // HasFlag and the mask test below are equivalent checks that the Update bit is
            // granted.
            _isChangeFacilityDesignationsEnabled = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.TransactionPricingFormulaSwitch, _facility).HasFlag(Privilege.Update);
            IsReferenceEditable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ManageStructures, _facility) & Privilege.Update) == Privilege.Update;
            _schedulingDetailsGridUCViewModel.UpdateSchedulingUnitWrappers();
            var grantedPrivileges = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.TransactionPricing, _facility);
            // Price fields are shown only when the user can read TransactionPricing.
            PriceFieldsVisibility = (grantedPrivileges & Privilege.Read) == Privilege.Read ? Visibility.Visible : Visibility.Collapsed;
            // Loads TaxAmount, TotalPrice and TotalContractPrice from the structure's current
            // pricing.
            SetPricing();

            // Goes through the JobNumberDisplay setter: with the field still null, any non-null
            // value counts as a change, so the setter re-derives SelectedJobNumberType, may copy
            // the text to JobNumber, and calls UpdateJobNumber during construction.
            if (!Structure.SelectedJobNumberType.HasValue)
            {
                JobNumberDisplay = Structure.JobNumber;
            }
            else
            {
                JobNumberDisplay = Structure.SelectedJobNumberType.ToDisplayString();
            }

            // Reads the field so the previous value equals exactly what the setter stored.
            _previousJobNumber = _jobNumberDisplay;

            // Master transactions get the master caption; others get the structure details
            // caption.
            _detailsGroupBoxName = OrderTransaction.IsMaster is false
                ? Resource.StructureDetails_BaseName
                : Resource.OrderTransactionOrStructureDetails_MasterName;

            // A lifted comparison on the nullable database id: an unsaved structure without an id
            // reads no third-party reference and leaves the field null.
            if (_structure.DatabaseId > 0)
            {
                _thirdPartyReference = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<string, ProductionBC>(ProductionBC.CustomFunction.GetThirdPartyReference, _structure.DatabaseId);
            }

            grantedPrivileges = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.EditThirdPartyReference, _facility);
            _canEditThirdPartyReference = grantedPrivileges.HasFlag(Privilege.Update);
            _isSentToProduction = _structure.SentToProduction;

            // Each facility list is sorted by name with IntelligentStringComparer, then merged
            // into one set for audit name resolution.
            ManufacturingFacilities.AddRange(((ProjectsController)Controller).AvailableManufacturingFacilities.OrderBy(f => f.Value, new IntelligentStringComparer()));
            DesignFacilities.AddRange(((ProjectsController)Controller).AvailableDesignFacilities.OrderBy(f => f.Value, new IntelligentStringComparer()));
            ShippingFacilities.AddRange(((ProjectsController)Controller).AvailableShippingFacilities.OrderBy(f => f.Value, new IntelligentStringComparer()));
            GetAllDMSFacilities();

            // A structure id that is missing from a list leaves that selection null.
            _selectedManufacturingFacility = ManufacturingFacilities.FirstOrDefault(x => x.Id == Structure.ManufacturingFacilityId);
            _selectedDesignFacility = DesignFacilities.FirstOrDefault(x => x.Id == Structure.DesignFacilityId);
            _selectedShippingFacility = ShippingFacilities.FirstOrDefault(x => x.Id == Structure.ShippingFacilityId);

            // Phases load for the project; levels load only when the structure already has a
            // level, from that level's phase, and then both selections are restored.
            if (IsMultiFamilyProject)
            {
                GetAvailablePhases(_controller.CachedCurrentProject.DatabaseId);

                if (_structure.MultiFamilyLevelId.HasValue)
                {
                    // The level is fetched first because only it knows which phase the structure
                    // belongs to.
                    var level = _multiFamilyLevelManagerBC.GetMultiFamilyLevelByLevelId(_structure.MultiFamilyLevelId.Value);

                    GetAvailableLevels(level.PhaseId);

                    // Setting SelectedPhase reloads levels and clears SelectedLevel, so the level
                    // is set afterwards to restore it.
                    SelectedPhase = Phases.FirstOrDefault(p => p.DatabaseId == level.PhaseId);
                    SelectedLevel = Levels.FirstOrDefault(l => l.DatabaseId == _structure.MultiFamilyLevelId);
                }
            }
        }

        #region ViewModel Properties

        /// <summary>
        /// Gives history views the audit manager that records this screen's changes.
        /// </summary>
        public IHistoryRecordsContainer Container
        {
            get
            {
                return _auditManager;
            }
        }

        public string DetailsGroupBoxName
        {
            get
            {
                return _detailsGroupBoxName;
            }
        }

        public CustomerDetailsUCViewModel CustomerDetailsViewModel
        {
            get
            {
                return _customerDetailsViewModel;
            }
        }

        public SchedulingDetailsGridUCViewModel SchedulingDetailsGridUCViewModel
        {
            get
            {
                return _schedulingDetailsGridUCViewModel;
            }
        }

        public override Structure Structure
        {
            get
            {
                return _structure;
            }
        }

        public ListCollectionView StructureCategoriesView
        {
            get
            {
                return _structureCategoriesView;
            }
        }

        public bool IsChangeFacilityDesignationsEnabled
        {
            get { return _isChangeFacilityDesignationsEnabled; }
        }

        /// <summary>
        /// The reference can be edited only with Update on ManageStructures and while the structure
        /// has not been sent to production.
        /// </summary>
        public bool IsReferenceEditable
        {
            get { return _isReferenceEditable && !_isSentToProduction; }
            private set { Set(ref _isReferenceEditable, value); }
        }

        /// <summary>
        /// When the value changes, the setter also notifies IsReferenceEditable, since that
        /// property depends on it.
        /// </summary>
        public bool IsSentToProduction
        {
            get { return _isSentToProduction; }
            private set
            {
                if (Set(ref _isSentToProduction, value))
                {
                    OnPropertyChanged(() => IsReferenceEditable);
                }
            }
        }

        public Visibility PriceFieldsVisibility { get; private set; }

        public IEnumerable<string> JobNumberTypeNames
        {
            get { return _jobNumberTypeNames; }
        }

        public bool EnableEngineeringJobFile
        {
            get { return ApplicationModel.SystemSetting.EnableEngineeringJobFile; }
        }

        public bool DisplayPersonnelDetails
        {
            get { return ApplicationModel.DisplayPersonnelDetails; }
        }

        /// <summary>
        /// Holds either a free job number or the display text of a JobNumberType; the setter
        /// decides which one it is.
        /// </summary>
        public string JobNumberDisplay
        {
            get
            {
                return _jobNumberDisplay;
            }

            set
            {
                // The match is case-insensitive against each type's display string, and the last
                // match wins. If "Pending" were a type's display text, typing "pending" selects
                // that type and leaves JobNumber untouched; any other text clears the type and
                // becomes the JobNumber.
                if (Set(ref _jobNumberDisplay, value))
                {
                    Structure.SelectedJobNumberType = null;
                    foreach (JobNumberType type in Enum.GetValues(typeof(JobNumberType)))
                    {
                        if (string.Compare(type.ToDisplayString(), JobNumberDisplay, true) == 0)
                        {
                            Structure.SelectedJobNumberType = type;
                        }
                    }

                    if (Structure.SelectedJobNumberType == null)
                    {
                        Structure.JobNumber = JobNumberDisplay;
                    }

                    // The structure manager receives the result every time the display text
                    // changes, whether it was a type or free text.
                    var smbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
                    smbc.UpdateJobNumber(Structure);
                }
            }
        }

        public string ThirdPartyReference
        {
            get
            {
                return _thirdPartyReference;
            }

            // Writes go to the production store, not the field; the field is reloaded from the
            // store only when the structure has a database id and the insert reports true. No
            // change notification is raised here.
            set
            {
                if (_canEditThirdPartyReference)
                {
                    if (_structure.DatabaseId.HasValue &&
                        TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<bool,
                            ProductionBC>(ProductionBC.CustomFunction.InsertThirdPartyReference,
                            _structure.DatabaseId, value) == true)
                    {
                        _thirdPartyReference = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<string,
                            ProductionBC>(ProductionBC.CustomFunction.GetThirdPartyReference,
                            _structure.DatabaseId);
                    }
                }
            }
        }

        public bool CanEditThirdPartyReference
        {
            get
            {
                return _canEditThirdPartyReference;
            }
        }

        public bool IsThirdPartyReferenceVisible
        {
            get
            {
                return _isThirdPartyReferenceVisible;
            }
        }

        public string OptionCombination => "To Do!";

        /// <summary>
        /// True when the current project's category item type is Tract.
        /// </summary>
        public bool IsTractRelease => _controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Tract;

        public ICommand StructureReferenceChangedCommand
        {
            get
            {
                return _structureReferenceChangedCommand;
            }
        }

        public ICommand StructureCategoryChangedCommand
        {
            get
            {
                return _structureCategoryChangedCommand;
            }
        }

        public ICommand StructureJobNumberChangedCommand => _structureJobNumberChangedCommand;

        public ICommand StructureElevationChangedCommand => _structureElevationChangedCommand;

        public ICommand RefreshUserDefinedValuesCommand
        {
            get
            {
                return _refreshUserDefinedValuesCommand;
            }
        }

        public ICommand AddAssociatedCompanyCmd
        {
            get
            {
                return _addAssociatedCompanyCommand;
            }
        }

        public ICommand RemoveAssociateCompanyCmd
        {
            get
            {
                return _removeAssociateCompanyCmd;
            }
        }

        public ICommand MoveUpVendorCommand
        {
            get
            {
                return _moveUpVendorCommand;
            }
        }

        public ICommand MoveDownVendorCommand
        {
            get
            {
                return _moveDownVendorCommand;
            }
        }

        public ICommand ContactChangedCommand
        {
            get
            {
                return _contactChangedCommand;
            }
        }

        public ICommand SendEmailCommand
        {
            get
            {
                return _sendEmailCommand;
            }
        }

        public ICommand AssociatedCompanyDoubleClickCommand
        {
            get
            {
                return _associatedCompanyDoubleClickCommand;
            }
        }

        /// <summary>
        /// The wrappers are owned by the shared helper; Cleanup clears them.
        /// </summary>
        public ObservableCollection<UserDefinedValueWrapper> UserDefinedValueWrappers => _userDefinedValuesHelper.UserDefinedValueWrappers;

        public IEnumerable<PersonnelDetailWrapper> PersonnelDetails => _personnelDetails;

        public ICommonDialogService CommonDialogService => _commonDialogService;

        /// <summary>
        /// The three price totals are written only by SetPricing and raise change notifications
        /// through Set.
        /// </summary>
        public decimal TaxAmount
        {
            get
            {
                return _taxAmount;
            }

            private set
            {
                Set(ref _taxAmount, value);
            }
        }

        public decimal TotalPrice
        {
            get
            {
                return _totalPrice;
            }

            private set
            {
                Set(ref _totalPrice, value);
            }
        }

        public decimal TotalContractPrice
        {
            get
            {
                return _totalContractPrice;
            }

            private set
            {
                Set(ref _totalContractPrice, value);
            }
        }

        public Func<FormulaPickerViewModel> FormulaPicker
        {
            get
            {
                return _formulaPicker;
            }
        }

        /// <summary>
        /// The getter resolves the facility from the structure's id each time, so it reflects
        /// changes made outside this property.
        /// </summary>
        public IdValuePair SelectedDesignFacility
        {
            get
            {
                return GetFacility(Structure.DesignFacilityId, DesignFacilities);
            }

            // The audit context is created before the id changes so the old value is captured, and
            // it installs the facility-name resolver so the record shows names rather than ids.
            set
            {
                var structureAuditContext = CreateAuditContextAndResolveFacilityNameDelegate(_structure, nameof(_structure.DesignFacilityId));
                Structure.DesignFacilityId = value.Id;
                
                // Personnel details depend on the design facility, so they are rebuilt and
                // re-announced.
                _personnelDetails = _personnelDetailsFactory.Create(BusinessObjectType.Structure, _auditManager);
                OnPropertyChanged(nameof(PersonnelDetails));

                StaticAuditService.Instance.BaseAuditProcedure(structureAuditContext, _structure, _auditManager);
            }
        }

        public IdValuePair SelectedManufacturingFacility
        {
            get
            {
                return GetFacility(Structure.ManufacturingFacilityId, ManufacturingFacilities);
            }

            // The service updates the facility; then pricing is re-applied through
            // ApplyPricingEvent for this structure and shell, and the local totals are reread
            // before audit records are updated.
            set
            {
                _manufacturingFacilityService.UpdateStructureManufacturingFacility(OrderTransaction, Structure, value.Id, _auditManager);
                var applyPricingEventArgs = new ApplyPricingEventArgs(this, Structure.Id, ShellId);
                _eventAggregator.GetEvent<ApplyPricingEvent>().Publish(applyPricingEventArgs);
                SetPricing();

                StaticAuditService.Instance.UpdateAuditRecords(Structure, _auditManager);
            }
        }

        public IdValuePair SelectedShippingFacility
        {
            get
            {
                return GetFacility(Structure.ShippingFacilityId, ShippingFacilities);
            }

            // The distance and travel time to site are recalculated after the change, because they
            // depend on the shipping facility.
            set
            {
                var structureAuditContext = CreateAuditContextAndResolveFacilityNameDelegate(_structure, nameof(_structure.ShippingFacilityId));

                Structure.ShippingFacilityId = value.Id;
                StaticAuditService.Instance.BaseAuditProcedure(structureAuditContext, _structure, _auditManager);
                _onlineMapsService.CalculateStructureShippingDistanceAndTimeToSite(_structure, _orderTransaction);
            }
        }

        public ObservableCollection<VendorViewModel> VendorCollection
        {
            get
            {
                return _vendorCollection;
            }
        }

        public VendorViewModel SelectedVendor
        {
            get
            {
                return _selectedVendor;
            }

            // Moving depends on the selected vendor's position, so both move commands are asked to
            // re-evaluate CanExecute.
            set
            {
                if (SetObject(ref _selectedVendor, value))
                {
                    _moveDownVendorCommand.RaiseCanExecuteChanged();
                    _moveUpVendorCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public List<IdValuePair> ManufacturingFacilities { get; }
        public List<IdValuePair> DesignFacilities { get; }
        public List<IdValuePair> ShippingFacilities { get; }

        /// <summary>
        /// True for either multi-family category type; this gates loading phases and levels.
        /// </summary>
        public bool IsMultiFamilyProject => _controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyIndividualInstances
            || _controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyCommonInstance;

        public IList<MultiFamilyPhase> Phases
        {
            get => _phases;
            set => Set(ref _phases, value);
        }

        public IList<MultiFamilyLevel> Levels
        {
            get => _levels;
            set => Set(ref _levels, value);
        }

        public MultiFamilyPhase SelectedPhase
        {
            get => _selectedPhase;
            // A new phase reloads that phase's levels and clears the level. SelectedPhase is
            // notified twice, once by Set and once explicitly.
            set
            {
                if (value != _selectedPhase)
                {
                    Set(ref _selectedPhase, value);
                    OnPropertyChanged(nameof(SelectedPhase));

                    GetAvailableLevels(_selectedPhase.DatabaseId);

                    SelectedLevel = null;
                    OnPropertyChanged(nameof(SelectedLevel));
                }
            }
        }

        public MultiFamilyLevel SelectedLevel
        {
            get => _selectedLevel;
            set
            {
                // Only a non-null level is written to the structure, so clearing the level leaves
                // MultiFamilyLevelId as it was.
                if (value != _selectedLevel)
                {
                    Set(ref _selectedLevel, value);

                    if (_selectedLevel != null)
                    {
                        Structure.MultiFamilyLevelId = _selectedLevel.DatabaseId;
                    }

                    OnPropertyChanged(nameof(SelectedLevel));
                }
            }
        }

        /// <summary>
        /// Union of the design, manufacturing and shipping facilities; ResolveFacilityName searches
        /// it by id for audit names.
        /// </summary>
        public HashSet<IdValuePair> AllDesignManufacturingAndShippingFacilities { get; }

        public ObservableCollection<ProjectNote> ProjectNoteCollection => _projectNoteCollection;

        /// <summary>
        /// The selection lives on the structure; changing it also notifies SelectedNoteNote, whose
        /// value depends on it.
        /// </summary>
        public ProjectNote SelectedNote
        {
            get => _structure.SelectedNote;
            set
            {
                _structure.SelectedNote = value;
                OnPropertyChanged(nameof(SelectedNote));
                OnPropertyChanged(nameof(SelectedNoteNote));
            }
        }

        public string SelectedNoteNote
        {
            get => _structure.SelectedNote.Note;
            // The audit context is chosen by the note's type before the text changes, so the
            // previous text is captured.
            set
            {
                var auditContext = CreateNoteAuditContext(_structure.SelectedNote.NoteType.ApplicationSelectionListItemType);
                _structure.SelectedNote.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(auditContext, _structure, _auditManager);
            }
        }

        public ApplicationSelectionListItem StructureCategory
        {
            get => _structure.Category;
            // The change is audited under CategoryAlias, and the context is taken before the
            // category is assigned.
            set
            {
                var context = StaticAuditService.Instance.CreateAuditContext(_structure, nameof(Structure.CategoryAlias));

                _structure.Category = value;

                StaticAuditService.Instance.BaseAuditProcedure(context, _structure, _auditManager, false);
            }
        }

        /// <summary>
        /// The section shows when the structure has any product property, or any item summary value
        /// that is not null.
        /// </summary>
        public bool StructureHasVisibleProductPropertiesOrItemSummaries
        {
            get
            {
                return _structure.ProductProperties.Any() || StructureHasVisibleItemSummaries();
            }
        }

        #endregion

        /// <summary>
        /// After refreshing, publishes the transaction's job site info as changed for this shell.
        /// This view model is the sender, so its own OnDataChanged ignores it.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            if (OrderTransaction != null)
            {
                _eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, OrderTransaction.JobSiteInfo, ShellId));
            }
        }

        /// <summary>
        /// Undoes the constructor's wiring: it unsubscribes all three tokens, detaches the helper
        /// and both audit resolver delegates, and only then disposes the audit manager.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedToken);
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_tokenDetailsChangeEvent);
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_tokenStructureDetailsChangeEvent);
            _userDefinedValuesHelper.AuditManager = null;
            _userDefinedValuesHelper.ClearUserDefinedValueWrappers();
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
            _auditManager.Dispose();
            _schedulingDetailsGridUCViewModel.Cleanup();
            base.Validator = null;
        }

        /// <summary>
        /// Scheduling grid changes mark this screen dirty; customer detail changes re-pick the
        /// default displayed note, since that default comes from the customer.
        /// </summary>
        private void OnDataChanged(DataChangedEventArgs args)
        {
            if (ReferenceEquals(_schedulingDetailsGridUCViewModel, args.Sender))
            {
                HasChanges = true;
            }
            else if (ReferenceEquals(_customerDetailsViewModel, args.Sender))
            {
                SetDefaultDisplayOrderNote();
            }
        }

        /// <summary>
        /// Copies the production flag and timestamp from another instance of this structure,
        /// keeping the clone's concurrency stamp current; the IsSentToProduction setter then
        /// updates reference editability.
        /// </summary>
        private void OnStructureDetailsChanged(DataChangedEventArgs args)
        {
            if (args.Data != null)
            {
                if (args.Data is Structure structure)
                {
                    if (structure.Id == Structure.Id)
                    {
                        _structure.SentToProduction = structure.SentToProduction;
                        _structure.TimeStamp = structure.TimeStamp;
                        IsSentToProduction = _structure.SentToProduction;
                    }
                }
            }
        }

        /// <summary>
        /// After pricing changes in this shell, the totals are reread and the product property
        /// values recomputed.
        /// </summary>
        private void OnRecalc(PricingChangedEventArgs args)
        {
            SetPricing();
            ManagerBCMapper.Instance.GetManagerBC<ProductPropertyManagerBC, ProductProperty>().SetProductPropertyValue(Structure);
        }

        /// <summary>
        /// SetOldPricing runs first. TotalPrice uses the tax just stored: a contract price with
        /// delivery of 1000 and a tax of 80 gives 1080. A structure without invoicing counts as
        /// zero tax.
        /// </summary>
        private void SetPricing()
        {
            SetOldPricing(Structure);
            TaxAmount = _orderTransaction.GetStructureInvoicing(_structure)?.TaxAmount ?? decimal.Zero;
            TotalPrice = _controller.PricingEngine.CalculateContractPriceWithDelivery(_structure.Pricing) + _taxAmount;
            TotalContractPrice = _structure.Pricing.GetContractPrice();
        }

        /// <summary>
        /// Reassigns the user-defined values for this structure and facility, then marks the order
        /// transaction as updated so a save picks them up.
        /// </summary>
        private void RefreshUserDefinedValues()
        {
            _userDefinedValuesHelper.AssignUserDefinedValues(_structure, _facility);
            SignalEntityAsUpdated(typeof(OrderTransaction));
        }

        /// <summary>
        /// Asks the associates provider only for company profiles. For that key the value is an
        /// object array: the first element is the customer name and the second the company
        /// profiles, which become vendor rows against the structure's companies.
        /// </summary>
        private void InitializeAssociates()
        {
            Type[] types = new[]
            {
                typeof(CompanyProfile)
            };

            StructureAssociatesParameter associateParameter = new StructureAssociatesParameter();
            // The customer parameter carries the order's customer and the contact ids already
            // assigned to the structure.
            associateParameter.CustomerParameter = new CustomerParameter(OrderTransaction.CustomerId, Structure.AssignedContacts.Select(a => a.ContactsId).ToArray());

            associateParameter.BusinessLevelParameter = new BusinessLevelAssociatesParameter()
            {
                FacilityId = _facility.Id,
                BusinessObjectdbId = (long)_structure.DatabaseId
            };

            foreach (KeyValuePair<Type, object> associate in AssociatesProvider.GetAssociates(types, associateParameter))
            {
                if (associate.Key == typeof(CompanyProfile))
                {
                    var values = associate.Value as object[];
                    _orderTransactionCustomerName = values[0].ToString();
                    _vendorCollection.AddRange(_inquiriesQuotesOrdersService.CreateVendorList(Structure.StructureCompanies, (IEnumerable<CompanyProfileModel>)values[1]));
                }
            }
        }

        /// <summary>
        /// Installed as the audit name resolver; returns null when the id is not in any of the
        /// three facility lists.
        /// </summary>
        private string ResolveFacilityName(Guid associateId)
        {
            var fac = AllDesignManufacturingAndShippingFacilities.FirstOrDefault(facility => facility.Id == associateId);
            return fac?.Value;
        }

        private Guid ResolveFacilityId()
        {
            return _facility.Id;
        }

        /// <summary>
        /// For a non-blank reference, locks the structure's lockable children, rewrites group
        /// references, and releases the locks. Whatever the reference, it then records the
        /// reference, updates the model path, saves, refreshes file locations in the background and
        /// updates attachment paths.
        /// </summary>
        private void StructureReferenceChanged()
        {
            if (!string.IsNullOrWhiteSpace(Structure.Reference))
            {
                List<EntityLock> locks = PolicyHelper.GetLockOnChildren(ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetChildIdsThatCanBeLocked((long)Structure.DatabaseId), ((IShellController)_controller).ShellId);
                // A null lock list means the children could not be locked; the user is told, and
                // group references are left unchanged, while the save and file updates below still
                // run.
                if (locks == null)
                {
                    MessageBoxEx.ShowInformationMessage(Resource.StructureReferenceChange_GroupLockedMessage, MessageBoxEx.MessageBoxExButton.OK);
                }
                else
                {
                    var orderProject = EntityCacheFactory.Instance.GetCache<Project>().GetValue(OrderTransaction.ProjectId);

                    // The old reference is escaped so it matches literally; "S-1.2" matches only
                    // that text, not "S-1x2". A blank old reference passes null.
                    Regex previousStructureReferenceRegex = string.IsNullOrWhiteSpace(_previousStructureReference) ? null : new Regex(Regex.Escape(_previousStructureReference));
                    ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().UpdateGroupReferencesForStructureReferenceChange(orderProject.Facility, previousStructureReferenceRegex, Structure);

                    PolicyHelper.ReleaseLocks(locks);
                }
            }

            _previousStructureReference = Structure.Reference;

            _modelFileReader.UpdateModelPathAndName(_structure, _orderTransaction, false);
            _controller.ExecuteShellSave(false);

            // The flag is set before the worker starts. After the sleep, a worker that is still
            // running gets the modal progress dialog; work that ends within 250 ms never shows
            // one.
            ProgressDialogWindowViewModelInitArgs args = new ProgressDialogWindowViewModelInitArgs(Resource.ReferenceChangeProgressDialogTitle, Resource.ReferenceChangeProgressDialogText, true, false);
            _isBackgroundWorkerWorking = true;
            IProgressDialogWindowViewModel progressWindowViewModel = _commonDialogService.CreateProgressDialog(args, UpdateReferencesBackgroundWorkerDoWork);
            progressWindowViewModel.BackgroundWorker.RunWorkerAsync();
            Thread.Sleep(TimeToWaitForBackgroundWorkerToWork);

            if (_isBackgroundWorkerWorking)
            {
                progressWindowViewModel.View.ShowDialog();
            }

            // Attachment paths are updated only when the facility has a structure attachment
            // folder and the updater agrees.
            _attachmentUpdater.ReinitializeSource(_controller);

            if (!string.IsNullOrWhiteSpace(_controller.CachedCurrentProject.Facility.StructureAttachmentFolder) &&
                _attachmentUpdater.CanUpdateFolderLocation())
            {
                _attachmentUpdater.StartPathUpdate();
            }
        }

        /// <summary>
        /// Acts only when the job number text differs from the last one handled, so repeated
        /// commands with the same value neither rewrite the model path nor save.
        /// </summary>
        private void StructureJobNumberChanged()
        {
            if (_previousJobNumber != JobNumberDisplay)
            {
                _previousJobNumber = JobNumberDisplay;

                _modelFileReader.UpdateModelPathAndName(_structure, _orderTransaction, false);
                _controller.ExecuteShellSave(false);
            }
        }

        /// <summary>
        /// Unlike job number changes, every elevation command updates the model path and saves.
        /// </summary>
        private void StructureElevationChanged()
        {
            _modelFileReader.UpdateModelPathAndName(_structure, _orderTransaction, false);
            _controller.ExecuteShellSave(false);
        }
        
        /// <summary>
        /// When references are not numbered, or the numbering system has no structure category
        /// item, a category change only saves. Otherwise the current number is released and a new
        /// reference is generated, then the full reference-change flow runs.
        /// </summary>
        private void StructureCategoryChanged()
        {
            var structureNumberingSystem = _numberingSystem;

            if (structureNumberingSystem.NumberingMethod is NumberingMethod.None || !_nsmbc.DoesNumberingSystemContainReferenceItem(structureNumberingSystem, ApplicationSelectionListItemType.TransactionStructureCategory))
            {
                _controller.ExecuteShellSave(false);
                return;
            }

            var orderProject = EntityCacheFactory.Instance.GetCache<Project>().GetValue(_orderTransaction.ProjectId);

            CancelReferenceNumber(orderProject);
            GenerateStructureReference(orderProject);
            // _previousStructureReference still holds the reference from before cancellation, so
            // group references are rewritten from the old value to the new one.
            StructureReferenceChanged();
        }

        /// <summary>
        /// Looks up the structure's current sequence number at the system's uniqueness level and
        /// hands it back as unused, then clears the reference. It reads DatabaseId.Value, so the
        /// structure must already be saved.
        /// </summary>
        private void CancelReferenceNumber(Project project)
        {
            var structureUniqueLevelId = NumberingSystemManagerBC.GetUniquenessLevelId(_numberingSystem, _orderTransaction.Id, project.Id, _structure.Id);
            var currentStructureReference = _nsmbc.GetSequenceNumber(structureUniqueLevelId, _structure.DatabaseId.Value, _numberingSystem.CategoryType);
            _nsmbc.HandleUnusedSequenceNumber(_numberingSystem, currentStructureReference, _structure.Reference, project.Facility.Business.Id, project.Facility.Id, _orderTransaction.CustomerId, _orderTransaction.SalesPersonId, project.Id, _orderTransaction.Id, _structure.Id, _structure.DatabaseId);
            _structure.Reference = null;
        }

        /// <summary>
        /// Builds the new reference from the numbering system, facility, customer, salesperson, the
        /// project, order and structure references, and the category alias, then records which
        /// project, order and structure own it.
        /// </summary>
        private void GenerateStructureReference(Project project)
        {
            CompanyProfile customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(_orderTransaction.CustomerId);
            Employee salesPerson = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(_orderTransaction.SalesPersonId);
            string addReferenceStructure = null;

            // Only one structure is being renumbered here.
            _structure.Reference = _nsmbc.GenerateReferenceForStructure(
                                                _numberingSystem,
                                                project.Facility,
                                                customer,
                                                salesPerson,
                                                project.Id,
                                                _orderTransaction.Id,
                                                _structure.Id,
                                                _structure.DatabaseId,
                                                project.Reference,
                                                _orderTransaction.Reference,
                                                _structure.CategoryAlias,
                                                out addReferenceStructure);

            _nsmbc.SaveUsedReferencesOwner(_numberingSystem, _structure.Reference, _structure.DatabaseId, project.Id, _orderTransaction.Id, _structure.Id, null);
        }

        /// <summary>
        /// Runs on the background worker thread; clearing the flag at the end tells the UI thread
        /// that the work is finished.
        /// </summary>
        private void UpdateReferencesBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RefreshFileLocations();
            _isBackgroundWorkerWorking = false;
        }

        /// <summary>
        /// Linked structures skip the refresh. All failures from the structure service are gathered
        /// and shown in one error message.
        /// </summary>
        private void RefreshFileLocations()
        {
            List<BrokenRule> updatedFilePathFailures = new List<BrokenRule>();
            if (!Structure.IsLinked)
            {
                updatedFilePathFailures.AddRange(_structureService.RefreshFileLocations(Structure));
            }

            if (updatedFilePathFailures.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.UpdateStructurePath_UpdateProblemsMessage, updatedFilePathFailures);
            }
        }

        /// <summary>
        /// A double-click on an empty area passes null and is ignored.
        /// </summary>
        private void EditAssociatedCompany(VendorViewModel vendor)
        {
            if (vendor != null)
            {
                _inquiriesQuotesOrdersService.EditCompanyProfile(_vendorCollection, vendor, _facility);
            }
        }

        /// <summary>
        /// Acts only on a non-empty CompanyProfile list: it adds vendor rows for the structure,
        /// closes the dedicated search view when that view raised the event, and saves.
        /// </summary>
        private void HandleAddAssociatedCompany(object sender, SelectedResultEventArgs e)
        {
            if (e.SelectedObjects is List<CompanyProfile> vendorList && vendorList.Count > 0)
            {
                _vendorCollection.AddRange(_inquiriesQuotesOrdersService.CreateVendorViewModels(vendorList, Structure, Structure.StructureCompanies, _facility));
                if (sender is DedicatedSearchViewModel<CompanyProfile> dsvm)
                {
                    dsvm.CloseView();
                }

                _controller.ExecuteShellSave(false);
            }
        }

        private void AddVendor()
        {
            _inquiriesQuotesOrdersService.ShowSearchCompanyProfileDialog(_facility, HandleAddAssociatedCompany);
        }

        /// <summary>
        /// The selection is copied to an array first, so the loop does not enumerate the caller's
        /// list while vendors are removed. Each vendor is also removed from the structure's
        /// companies, and its contact validation rules are dropped.
        /// </summary>
        private void RemoveAssociateCompany(IList list)
        {
            var toRemoveList = list.Cast<VendorViewModel>().ToArray();
            foreach (var vendor in toRemoveList)
            {
                _vendorCollection.Remove(vendor);
                _inquiriesQuotesOrdersService.RemoveVendorViewModel(vendor, Structure.StructureCompanies, Structure);
                Validator.RemoveAllRules(vendor, "AssociatedCompany.ContactId");
            }

            _controller.ExecuteShellSave(false);
        }

        /// <summary>
        /// Works on the selected vendor only. The contact note is updated before the id changes,
        /// and a null contact model clears ContactId.
        /// </summary>
        private void ContactChanged(KeyValuePair<Guid, ContactModel>? newContact)
        {
            if (_selectedVendor != null && newContact != null)
            {
                AssociatedCompany contact = _selectedVendor.AssociatedCompany;
                _inquiriesQuotesOrdersService.UpdateContactNote(Structure, contact, newContact.Value.Value);
                contact.ContactId = newContact.Value.Value?.ContactId;
            }
        }

        /// <summary>
        /// With three vendors, index 0 cannot move up and index 2 cannot move down; index 1 can
        /// move either way.
        /// </summary>
        private bool CanMoveUp()
        {
            return SelectedVendor != null && _vendorCollection.IndexOf(SelectedVendor) > 0;
        }

        /// <summary>
        /// Swaps the selected vendor with its upper neighbour, refreshes both commands because the
        /// new position changes what is allowed, and marks the screen dirty.
        /// </summary>
        private void MoveUpVendor()
        {
            var start = _vendorCollection.IndexOf(SelectedVendor);
            if (start > 0)
            {
                _inquiriesQuotesOrdersService.SwapVendorOrder(_vendorCollection, start, start - 1);
                _moveDownVendorCommand.RaiseCanExecuteChanged();
                _moveUpVendorCommand.RaiseCanExecuteChanged();
                HasChanges = true;
            }
        }

        private bool CanMoveDown()
        {
            return SelectedVendor != null && _vendorCollection.IndexOf(SelectedVendor) < _vendorCollection.Count - 1;
        }

        /// <summary>
        /// Swaps the selected vendor with its lower neighbour, with the same command refresh and
        /// dirty flag as moving up.
        /// </summary>
        private void MoveDownVendor()
        {
            var start = _vendorCollection.IndexOf(SelectedVendor);
            if (start < _vendorCollection.Count - 1)
            {
                _inquiriesQuotesOrdersService.SwapVendorOrder(_vendorCollection, start, start + 1);
                _moveDownVendorCommand.RaiseCanExecuteChanged();
                _moveUpVendorCommand.RaiseCanExecuteChanged();
                HasChanges = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "By design.")]
        private IdValuePair GetFacility(Guid currentFacilityId, List<IdValuePair> availableFacilities)
        {
            return availableFacilities.FirstOrDefault(f => f.Id == currentFacilityId);
        }

        /// <summary>
        /// Phases load only for multi-family projects with a saved project id; otherwise the list
        /// is left as it is.
        /// </summary>
        private void GetAvailablePhases(long? projectId)
        {
            if (IsMultiFamilyProject && projectId.HasValue)
            {
                Phases = _multiFamilyPhaseManagerBC.GetMultiFamilyPhasesByProjectId(projectId.Value);
                OnPropertyChanged(nameof(Phases));
            }
        }

        /// <summary>
        /// Levels load only for multi-family projects with a phase id; otherwise the current list
        /// stays.
        /// </summary>
        private void GetAvailableLevels(long? phaseId)
        {
            if (IsMultiFamilyProject && phaseId.HasValue)
            {
                Levels = _multiFamilyLevelManagerBC.GetMultiFamilyLevelsByPhaseId(phaseId.Value);
                OnPropertyChanged(nameof(Levels));
            }
        }

        /// <summary>
        /// Adds the three lists to one set in design, manufacturing and shipping order.
        /// </summary>
        private void GetAllDMSFacilities()
        {
            DesignFacilities.ForEach(facility => AllDesignManufacturingAndShippingFacilities.Add(facility));
            ManufacturingFacilities.ForEach(facility => AllDesignManufacturingAndShippingFacilities.Add(facility));
            ShippingFacilities.ForEach(facility => AllDesignManufacturingAndShippingFacilities.Add(facility));
        }

        /// <summary>
        /// Installs the facility-name resolver before creating the context, so facility ids in the
        /// record become names; the delegate stays installed until Cleanup.
        /// </summary>
        private IPropertyAuditContext CreateAuditContextAndResolveFacilityNameDelegate(IAuditableEntity auditableEntity, string propertyPath)
        {
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveFacilityName;

            return StaticAuditService.Instance.CreateAuditContext(auditableEntity, propertyPath);
        }

        /// <summary>
        /// Returns true as soon as any summary value is present; all sixteen values null gives
        /// false.
        /// </summary>
        private bool StructureHasVisibleItemSummaries()
        {
            return _structure.ItemSummaries.TotalComponentQuantity != null
                   || _structure.ItemSummaries.TotalNumberOfUniqueDesigns != null
                   || _structure.ItemSummaries.TotalComponentLumberPieces != null
                   || _structure.ItemSummaries.MaximumComponentShippingHeight != null
                   || _structure.ItemSummaries.MaximumComponentShippingLength != null
                   || _structure.ItemSummaries.TotalItemWeight != null
                   || _structure.ItemSummaries.TotalComponentPlateCost != null
                   || _structure.ItemSummaries.TotalComponentLumberCost != null
                   || _structure.ItemSummaries.TotalComponentLaborCost != null
                   || _structure.ItemSummaries.TotalLooseItemCost != null
                   || _structure.ItemSummaries.TotalComponentPlateWeight != null
                   || _structure.ItemSummaries.TotalEWPLength != null
                   || _structure.ItemSummaries.TotalWorkUnits != null
                   || _structure.ItemSummaries.TotalSpecialOrderItemQuantity != null
                   || _structure.ItemSummaries.MaximumComponentAlternateShippingHeight != null
                   || _structure.ItemSummaries.MaximumComponentAlternateShippingLength != null;
        }

        /// <summary>
        /// Adds an empty note for each structure note type the structure lacks, shows the notes in
        /// item order except delivery instructions, and selects the default note.
        /// </summary>
        private void InitializeProjectNoteCollection()
        {
            var projectNotes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.StructureNoteTypes, false);
            foreach (var noteType in projectNotes)
            {
                // Missing types get a new note that is owned by this structure, with empty text;
                // the database id defaults to 0 while the structure is unsaved.
                if (_structure.ProjectNotes.FirstOrDefault(pn => pn.NoteTypeId == noteType.Id) == null)
                {
                    _structure.GetProjectNotes().Add(new ProjectNote()
                    {
                        OwnerId = _structure.Id,
                        OwnerDbId = _structure.DatabaseId.GetValueOrDefault(),
                        OwnerType = CommonBusinessObjectType.Structure,
                        NoteType = noteType,
                        Note = string.Empty
                    });
                }
            }

            foreach (var projectNote in _structure.ProjectNotes.OrderBy(cn => cn.NoteType.ItemOrder))
            {
                if (projectNote.NoteType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.StructureDeliveryInstructionNoteType)
                {
                    _projectNoteCollection.Add(projectNote);
                }
            }

            SetDefaultDisplayOrderNote();
        }

        /// <summary>
        /// The customer's default note type wins even if no shown note matches it, for example the
        /// hidden delivery instructions type, in which case the selection becomes null. Without a
        /// default, the first note is selected, and an empty collection leaves the selection as it
        /// is.
        /// </summary>
        private void SetDefaultDisplayOrderNote()
        {
            var customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(OrderTransaction.CustomerId);

            if (customer?.DefaultDisplayStructureNoteTypeId != null)
            {
                SelectedNote = _projectNoteCollection.FirstOrDefault(pn => pn.NoteTypeId == customer.DefaultDisplayStructureNoteTypeId);
            }
            else if (_projectNoteCollection.Any())
            {
                SelectedNote = _projectNoteCollection.First();
            }
        }

        /// <summary>
        /// Summary and delivery instruction notes audit their own properties; the custom note
        /// property is used only when the type equals the enum's default value, and any other type
        /// returns null.
        /// </summary>
        private IPropertyAuditContext CreateNoteAuditContext(ApplicationSelectionListItemType type)
        {
            IPropertyAuditContext noteAuditContext = null;

            switch (type)
            {
                case ApplicationSelectionListItemType.StructureSummaryNoteType:
                    noteAuditContext = StaticAuditService.Instance.CreateAuditContext(_structure, nameof(_structure.SummaryNoteValue));
                    break;
                case ApplicationSelectionListItemType.StructureDeliveryInstructionNoteType:
                    noteAuditContext = StaticAuditService.Instance.CreateAuditContext(_structure, nameof(_structure.DeliveryNoteValue));
                    break;
                case default(ApplicationSelectionListItemType):
                    noteAuditContext = StaticAuditService.Instance.CreateAuditContext(_structure, nameof(_structure.CustomNoteValue));
                    break;
            }

            return noteAuditContext;
        }
    }
}
