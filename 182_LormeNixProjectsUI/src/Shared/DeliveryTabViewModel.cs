/*
 * Edits the delivery side of either an order transaction or one of its structures: delivery cost
 * and how it is distributed, tax on delivery, the job site and its sales delivery area, the
 * delivery note, and the distance and drive time from the shipping facility to the site. The
 * constructor takes the controller's cloned selected entity, decides which level it is on,
 * attaches change handlers to the job site, chooses the active cost calculation and filters the
 * cost methods and distribution levels through a calculator built for the order transaction. The
 * delivery area list loads only on the first activation. Cost edits go through the calculator,
 * into DisplayDeliveryCost, and out as a PricingChangedEvent. DataChangedEvent messages from the
 * same shell bring the job site and area back in line. Cleanup must run when the tab closes so the
 * event subscription and the job site handlers are removed.
 */
namespace LormeNix.Projects.UI.Shared
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Common.BusinessEntities.ContactInformation;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Common.BusinessEntities.Interfaces;
    using LormeNix.Common.BusinessEntities.SystemConfiguration;
    using LormeNix.Common.BusinessLogic.ContactInformation;
    using LormeNix.Common.BusinessManagers;
    using LormeNix.Common.BusinessManagers.FilterConfiguration;
    using LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
    using ProjectsAssociatesProvider = LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
    using LormeNix.Common.SecurityLogic;
    using LormeNix.Common.UI.Events;
    using LormeNix.Fusion.Model;
    using LormeNix.Foundation.UI.Events;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.UI.Validation;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.ApplicationFramework.AssociateParameters;
    using LormeNix.Management.Common.UI;
    using LormeNix.Management.Common.UI.Services;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.Groups;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
    using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.Services;
    using LormeNix.ProjectManagement.Resources;
    using LormeNix.Projects.UI.Events;
    using LormeNix.Projects.UI.Services;
    using LormeNix.Projects.UI.Services.ImportSync;
    using Prism;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using FoundationResources = LormeNix.Foundation.UI.Properties.Resources;
    using Resource = LormeNix.ProjectManagement.Resources.Resource;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

    /// <summary>
    /// Acts as a Prism active-aware tab, so the host sets IsActive. It reports the Delivery
    /// permission as its security model and detaches its handlers in Cleanup.
    /// </summary>
    public class DeliveryTabViewModel : RestrictableViewModel, ISecurityLogicModel, ICleanupable, IActiveAware
    {
        private readonly IEventAggregator _eventAggregator;

        private readonly IProjectsController _controller;

        private readonly IDeliveryCostCalculationFactory _deliveryCostCalculationFactory;

        /// <summary>
        /// Token returned by the DataChangedEvent subscription. Cleanup passes it back to
        /// unsubscribe.
        /// </summary>
        private readonly SubscriptionToken _token;

        private readonly DeliveryCostCalculationManagerBC _costCalculationManagerBC = ManagerBCMapper.Instance.GetManagerBC<DeliveryCostCalculationManagerBC, DeliveryCostCalculation>();

        /// <summary>
        /// Backing list for the DeliveryAreas view. It is filled once, in InitializeAssociates, on
        /// first activation.
        /// </summary>
        private readonly List<IdValuePair> _deliveryAreaIdValuePairs = new List<IdValuePair>();

        /// <summary>
        /// The controller's cloned selected entity. Whether it is an OrderTransaction or a
        /// Structure decides the level for every member that branches on _structure.
        /// </summary>
        private readonly BaseEntity _entity;

        private readonly Visibility _isCostVisible;

        private readonly bool _isCostEnabled;

        /// <summary>
        /// At order level this flattens the delivery groups of all structures. At structure level
        /// it holds only that structure's groups.
        /// </summary>
        private readonly IEnumerable<StructureDeliveryGroup> _deliveryGroupsView;

        private readonly IEnumerable<DistributionLevel> _distributionLevels;

        private readonly IDeliveryCostCalculator _deliveryCostCalculator;

        private readonly IEnumerable<DeliveryCostMethod> _deliveryCostMethods;

        /// <summary>
        /// Resolved from the order transaction. It drives the cost privileges, the distance
        /// calculation method, the company tax lookup and the facility id used by the auditor.
        /// </summary>
        private readonly Facility _ownerFacility;

        /// <summary>
        /// Set at both levels. At structure level it is the controller's cloned current order
        /// transaction, so code that reads OrderTransaction works either way.
        /// </summary>
        private readonly OrderTransaction _orderTransaction;

        /// <summary>
        /// Null at order level. Most members test it first, so structure-level behaviour takes
        /// precedence.
        /// </summary>
        private readonly Structure _structure;

        private readonly AuditManager _auditManager;

        private readonly IModelFileReader _modelFileReader;

        private readonly IFacilityManagerBC _facilityManagerBC;

        private readonly ShellService _shellService;

        private readonly IOnlineMapsService _onlineMapsService;

        /// <summary>
        /// Read once from the owner facility and never reassigned. It fixes which distance-to-site
        /// rules apply for the whole life of the tab.
        /// </summary>
        private readonly DistanceToSiteCalculationMethod _distanceToSiteCalculationMethod;

        private readonly DelegateCommand<bool?> _clickCopyFromOTDeliveryCommand;

        private readonly DelegateCommand _deliveryCostChangedCommand;

        private readonly DelegateCommand _totalDeliveryCostChangedCommand;

        private readonly DelegateCommand _taxOnDeliveryCommand;

        private readonly DelegateCommand<bool?> _overrideTransactionDeliveryCommand;

        private readonly DelegateCommand _calculateDistanceToSiteCommand;

        private readonly DelegateCommand<bool?> _overrideDistanceToSiteCommand;

        private readonly DelegateCommand _sendToMapCommand;

        private readonly string _distanceToSiteUnits;

        /// <summary>
        /// Stays null until the first activation loads the areas, and also if no areas come back.
        /// Handlers that touch it check for null, except the copy-from-order command.
        /// </summary>
        private ListCollectionView _deliveryAreas;

        private bool _isActive;

        private JobSiteInfo _jobSiteInfo;

        private DeliveryCostCalculation _calculation;

        /// <summary>
        /// Ensures the delivery areas load only once, no matter how often the tab becomes active
        /// again.
        /// </summary>
        private bool _hasBeenActivated;

        /// <summary>
        /// Holds DeliveryCost plus DeliveryCostNotDistributed from the entity's pricing, for
        /// example 100 + 20 = 120. It also holds the total the user types for TotalAmount mode.
        /// </summary>
        private decimal _displayDeliveryCost;

        private DistributionLevel _selectedDistributionLevel;

        /// <summary>
        /// Compared with the entity's ShippingFacilityId on each activation and reloaded when it
        /// differs.
        /// </summary>
        private Facility _shippingFacility;

        /// <summary>
        /// The order of steps matters. The entity and order transaction are resolved first,
        /// SetCostCalculation needs OrderTransaction, the calculator is created from it, and only
        /// then are the enum lists, facility, privileges and distance settings derived.
        /// </summary>
        public DeliveryTabViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, BusinessOrganizationConfigurationService businessOrganizationConfigurationService, IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory, IDeliveryCostCalculationFactory deliveryCostCalculationFactory, AuditManager auditManager, IModelFileReader modelFileReader, IFacilityManagerBC facilityManagerBC, ShellService shellService, IOnlineMapsService onlineMapsService)
            : base(controller, structureService, eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _auditManager = auditManager;
            // Points the shared auditor's facility resolver at this tab, so audit entries written
            // later resolve to the owner facility.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
            _modelFileReader = modelFileReader;
            _facilityManagerBC = facilityManagerBC;
            _shellService = shellService;
            _onlineMapsService = onlineMapsService;
            _deliveryCostCalculationFactory = deliveryCostCalculationFactory;

            _clickCopyFromOTDeliveryCommand = new DelegateCommand<bool?>(OnClickCopyFromOTDeliveryCommand);
            _deliveryCostChangedCommand = new DelegateCommand(() => OnDeliveryCostChanged());
            // Enabled only while the active calculation uses TotalAmount. Prism evaluates the
            // predicate each time CanExecute is queried.
            _totalDeliveryCostChangedCommand = new DelegateCommand(OnTotalDeliveryCostChanged, () => Calculation.DeliveryCostMethod == DeliveryCostMethod.TotalAmount);
            _taxOnDeliveryCommand = new DelegateCommand(OnTaxOnDeliveryChanged);
            _overrideTransactionDeliveryCommand = new DelegateCommand<bool?>(OverrideTransactionDelivery);
            _calculateDistanceToSiteCommand = new DelegateCommand(CalculateDistanceToSite, CanCalculateDistanceToSite);
            _overrideDistanceToSiteCommand = new DelegateCommand<bool?>(OverrideDistanceToSite);
            _sendToMapCommand = new DelegateCommand(SendToMap);
            // Handled on the UI thread with a weak subscriber reference
            // (keepSubscriberReferenceAlive is false). The filter passes only events raised for
            // this tab's own shell.
            _token = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChanged, ThreadOption.UIThread, false, args => args.ShellId == _controller.ShellId);
            _entity = _controller.ClonedSelectedEntity;

            if (_entity is OrderTransaction orderTransaction)
            {
                _orderTransaction = orderTransaction;
                _jobSiteInfo = _orderTransaction.JobSiteInfo;
                // The displayed cost includes the part not yet distributed, so the user sees the
                // full delivery amount.
                _displayDeliveryCost = _orderTransaction.Pricing.DeliveryCost + _orderTransaction.Pricing.DeliveryCostNotDistributed;
                // SelectMany is deferred, so the groups shown reflect the order transaction's
                // structures at the moment the view enumerates them.
                _deliveryGroupsView = _orderTransaction.Structures.SelectMany(x => x.DeliveryGroups);

                _shippingFacility = _facilityManagerBC.Get(_orderTransaction.ShippingFacilityId);
            }
            else if (_entity is Structure structure)
            {
                _structure = structure;
                _displayDeliveryCost = _structure.Pricing.DeliveryCost + _structure.Pricing.DeliveryCostNotDistributed;
                _jobSiteInfo = _structure.JobSiteInfo;
                // A structure-level tab still needs the order transaction for the calculator, the
                // distribution level and the company tax lookup.
                _orderTransaction = _controller.ClonedCurrentOrderTransaction;
                _deliveryGroupsView = _structure.DeliveryGroups;

                _shippingFacility = _facilityManagerBC.Get(_structure.ShippingFacilityId);
            }

            // Handlers go on the job site chosen above. Cleanup and the rebinding code must remove
            // them from that same instance.
            AddJobSiteInfoPropertyChanged(_jobSiteInfo);
            SetCostCalculation();

            _deliveryCostCalculator = deliveryCostCalculatorFactory.Create(_orderTransaction);
            // Only methods the calculator accepts are offered. The query is deferred, so the
            // calculator is asked again each time the list is enumerated.
            _deliveryCostMethods = Enum.GetValues(typeof(DeliveryCostMethod))
                .OfType<DeliveryCostMethod>()
                .Where(x => _deliveryCostCalculator.IsValidDeliveryCostMethod(x));

            _distributionLevels = Enum.GetValues(typeof(DistributionLevel))
                .OfType<DistributionLevel>()
                .Where(x => _deliveryCostCalculator.IsValidDistributionLevel(x));
            _ownerFacility = businessOrganizationConfigurationService.GetFacility(this.OrderTransaction);

            // The privilege is checked against the owner facility. Create shows the cost fields
            // and Update enables them, so a user can see costs without being able to edit them.
            Privilege privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ManageProjects, _ownerFacility);

            _isCostVisible = privilege.HasFlag(Privilege.Create)
                ? Visibility.Visible
                : Visibility.Collapsed;

            _isCostEnabled = privilege.HasFlag(Privilege.Update);
            // Written to the field directly so the setter's tax side effect does not run during
            // construction.
            _selectedDistributionLevel = OrderTransaction.DeliveryCostCalculation.DistributionLevel;

            _distanceToSiteUnits = _onlineMapsService.GetDistanceUnitSymbol();
            _distanceToSiteCalculationMethod = _ownerFacility.DistanceToSiteCalculationMethod;

            // In Automatic mode the distance fields are made editable on the entity itself. That
            // keeps ShouldAutoCalculateDistanceToSite false and leaves calculation to the explicit
            // command.
            if (_distanceToSiteCalculationMethod == DistanceToSiteCalculationMethod.Automatic)
            {
                if (_structure != null)
                {
                    _structure.IsDistanceToSiteEditable = true;
                }
                else if (_orderTransaction != null)
                {
                    _orderTransaction.IsDistanceToSiteEditable = true;
                }
            }
        }

        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Stored on the controller, not here. The distance and drive-time setters set it through
        /// this property.
        /// </summary>
        public override bool HasChanges
        {
            get { return _controller.CurrentLevelHasChanges; }

            set
            {
                _controller.CurrentLevelHasChanges = value;
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Set returns true only when the value really changes, so activation logic runs on
                // transitions only.
                if (Set(ref _isActive, value))
                {
                    this.OnIsActiveChanged(new EventArgs());
                }
            }
        }

        public IEnumerable<DistributionLevel> DistributionLevels => _distributionLevels;

        public DistributionLevel SelectedDistributionLevel
        {
            get
            {
                return _selectedDistributionLevel;
            }
            set
            {
                // Only an actual change is written to the order transaction's calculation. Tax on
                // delivery becomes true only for DistributionLevel.None and a company profile that
                // has tax on delivery. For any other level it becomes false, and && skips the
                // company lookup.
                if (this.Set(ref _selectedDistributionLevel, value))
                {
                    this.OrderTransaction.DeliveryCostCalculation.DistributionLevel = _selectedDistributionLevel;
                    this.OrderTransaction.DeliveryCostCalculation.IsTaxOnDelivery = _selectedDistributionLevel == DistributionLevel.None
                                                                                    && this.GetIsTaxOnDeliveryFromCompany();
                }
            }
        }

        public bool HideApplyTaxField => ApplicationModel.SystemSetting.HideApplyTaxField;

        public IEnumerable<StructureDeliveryGroup> DeliveryGroupsView => _deliveryGroupsView;

        public BaseEntity Entity => _entity;

        /// <summary>
        /// Bound two-way. OnTotalDeliveryCostChanged reads it as the total the user entered, and
        /// OnDeliveryCostChanged overwrites it with the recalculated sum.
        /// </summary>
        public decimal DisplayDeliveryCost
        {
            get
            {
                return _displayDeliveryCost;
            }
            set
            {
                Set(ref _displayDeliveryCost, value);
            }
        }

        public OrderTransaction OrderTransaction => _orderTransaction;

        public Guid FacilityId => _ownerFacility.Id;

        public IEnumerable<DeliveryCostMethod> DeliveryCostMethods => _deliveryCostMethods;

        public JobSiteInfo JobSiteInfo
        {
            get
            {
                return _jobSiteInfo;
            }

            set
            {
                Set(ref _jobSiteInfo, value);
            }
        }

        public Visibility IsCostVisible => _isCostVisible;

        public bool IsCostEnabled => _isCostEnabled;

        public bool IsStructureLevel => _entity is Structure;

        /// <summary>
        /// Always true at order level. At structure level it is true only when the structure has
        /// its own job site (a different JobSiteInfoId), so a site shared with the order is
        /// read-only here.
        /// </summary>
        public bool IsJobSiteInfoEnabled
        {
            get
            {
                if (_entity is OrderTransaction)
                {
                    return true;
                }

                if (_structure != null && _orderTransaction != null)
                {
                    return _structure.JobSiteInfoId != _orderTransaction.JobSiteInfoId;
                }

                return false;
            }
        }

        public DeliveryCostCalculation Calculation
        {
            get { return _calculation; }
            set
            {
                // CanEditDeliveryArea depends on the calculation's method, so it is re-announced
                // whenever the calculation object changes.
                if (Set(ref _calculation, value))
                {
                    OnPropertyChanged(() => CanEditDeliveryArea);
                }
            }
        }

        public ListCollectionView DeliveryAreas
        {
            get { return _deliveryAreas; }

            set
            {
                Set(ref _deliveryAreas, value);
            }
        }

        /// <summary>
        /// Reads the structure's note at structure level and the order's note otherwise. A missing
        /// note object reads as an empty string.
        /// </summary>
        public string Note
        {
            get
            {
                if (_structure == null)
                {
                    return _orderTransaction.OTDeliveryNote?.Note ?? string.Empty;
                }

                return _structure.StructureDeliveryNote?.Note ?? string.Empty;
            }

            set
            {
                // The audit context is created before the note changes and the audit procedure
                // runs after it. When the note object is null nothing is stored, but the audit
                // procedure and the change notification still run.
                if (value != Note)
                {
                    if (_structure != null)
                    {
                        IPropertyAuditContext auditContext = StaticAuditService.Instance.CreateAuditContext((IAuditableEntity)_structure, "DeliveryNoteValue");

                        if (_structure.StructureDeliveryNote != null)
                        {
                            _structure.StructureDeliveryNote.Note = value;
                        }

                        StaticAuditService.Instance.BaseAuditProcedure(auditContext, _structure, _auditManager);
                    }
                    else
                    {
                        IPropertyAuditContext auditContext = StaticAuditService.Instance.CreateAuditContext((IAuditableEntity)_orderTransaction, "DeliveryNoteValue");

                        if (_orderTransaction.OTDeliveryNote != null)
                        {
                            _orderTransaction.OTDeliveryNote.Note = value;
                        }

                        StaticAuditService.Instance.BaseAuditProcedure(auditContext, _orderTransaction, _auditManager);
                    }

                    OnPropertyChanged("Note");
                }
            }
        }

        /// <summary>
        /// The distance fields are shown for Automatic and Override and hidden for any other
        /// method.
        /// </summary>
        public bool IsDistanceToSiteVisible => _distanceToSiteCalculationMethod == DistanceToSiteCalculationMethod.Automatic || _distanceToSiteCalculationMethod == DistanceToSiteCalculationMethod.Override;

        public bool CanOverrideDistanceToSite => _distanceToSiteCalculationMethod == DistanceToSiteCalculationMethod.Override;

        public bool CanForceAutoDistanceToSiteCalculation => _distanceToSiteCalculationMethod == DistanceToSiteCalculationMethod.Automatic;

        /// <summary>
        /// Follows the structure when there is one, otherwise the order transaction, and is false
        /// if there is neither.
        /// </summary>
        public bool IsDistanceToSiteEditable
        {
            get
            {
                if (_structure != null)
                {
                    return _structure.IsDistanceToSiteEditable;
                }

                return _orderTransaction != null && _orderTransaction.IsDistanceToSiteEditable;
            }

            // Notifications are raised even when the value is unchanged, because both tooltips
            // depend on this flag through ShouldAutoCalculateDistanceToSite.
            set
            {
                if (IsDistanceToSiteEditable != value)
                {
                    if (_structure != null)
                    {
                        _structure.IsDistanceToSiteEditable = value;
                    }
                    else if (_orderTransaction != null)
                    {
                        _orderTransaction.IsDistanceToSiteEditable = value;
                    }
                }

                OnPropertyChanged("IsDistanceToSiteEditable");
                OnPropertyChanged(() => DistanceToSiteToolTip);
                OnPropertyChanged(() => DriveTimeToSiteToolTip);
            }
        }

        /// <summary>
        /// Reads the structure first, then the order, and returns 0 when neither exists.
        /// </summary>
        public float DistanceToSite
        {
            get
            {
                if (_structure != null)
                {
                    return _structure.DistanceToSite;
                }

                return _orderTransaction != null ? _orderTransaction.DistanceToSite : 0;
            }

            set
            {
                // HasChanges is set only when the stored distance really changes, so writing the
                // same value again does not mark the entity dirty.
                if (DistanceToSite != value)
                {
                    if (_structure != null)
                    {
                        _structure.DistanceToSite = value;
                    }
                    else if (_orderTransaction != null)
                    {
                        _orderTransaction.DistanceToSite = value;
                    }

                    HasChanges = true;
                }

                OnPropertyChanged("DistanceToSite");
                OnPropertyChanged(() => DistanceToSiteToolTip);
            }
        }

        /// <summary>
        /// The specific messages apply only while the distance is auto-calculated. The checks run
        /// in order (invalid license, communication error, missing addresses) and the first match
        /// wins. Otherwise the generic tooltip is returned.
        /// </summary>
        public string DistanceToSiteToolTip
        {
            get
            {
                if (ShouldAutoCalculateDistanceToSite())
                {
                    if (!_onlineMapsService.IsMappingLicenseValid)
                    {
                        return string.Format(Resource.DistanceToSiteCalculation_InvalidKey, FoundationResources.TechSupport_IntroductoryContactText);
                    }

                    if (_onlineMapsService.HasCommunicationError)
                    {
                        return string.Format(Resource.DistanceToSiteCalculation_CalculationError, _onlineMapsService.CommunicationErrorMessage);
                    }

                    // A missing shipping facility, or a site address that formats to an empty
                    // string, counts as missing addresses.
                    if (_shippingFacility == null || this.JobSiteInfo.PostalAddress.FormatPostalAddress(false, extendedInfo: true) == string.Empty)
                    {
                        return Resource.DistanceToSiteCalculation_MissingAddresses;
                    }
                }

                return Resource.DistanceToSiteCalculation_ToolTip;
            }
        }

        public string DistanceToSiteUnits => _distanceToSiteUnits;

        /// <summary>
        /// Drive time in minutes, read from the structure first, then the order, and 0 when neither
        /// exists. CalculateDistanceToSite fills it from the service's driveTimeInMinutes.
        /// </summary>
        public int DriveTimeToSite
        {
            get
            {
                if (_structure != null)
                {
                    return _structure.DriveTime;
                }

                return _orderTransaction?.DriveTime ?? 0;
            }

            set
            {
                // Like DistanceToSite, HasChanges is set only when the value really changes, while
                // notifications are raised every time.
                if (DriveTimeToSite != value)
                {
                    if (_structure != null)
                    {
                        _structure.DriveTime = value;
                    }
                    else if (_orderTransaction != null)
                    {
                        _orderTransaction.DriveTime = value;
                    }

                    HasChanges = true;
                }

                OnPropertyChanged("DriveTimeToSite");
                OnPropertyChanged(() => DriveTimeToSiteToolTip);
            }
        }

        /// <summary>
        /// Same decision order as DistanceToSiteToolTip, but with the drive-time resource strings.
        /// </summary>
        public string DriveTimeToSiteToolTip
        {
            get
            {
                if (ShouldAutoCalculateDistanceToSite())
                {
                    if (!_onlineMapsService.IsMappingLicenseValid)
                    {
                        return string.Format(Resource.DriveTimeToSiteCalculation_InvalidKey, FoundationResources.TechSupport_IntroductoryContactText);
                    }

                    if (_onlineMapsService.HasCommunicationError)
                    {
                        return string.Format(Resource.DriveTimeToSiteCalculation_CalculationError, _onlineMapsService.CommunicationErrorMessage);
                    }

                    if (_shippingFacility == null || this.JobSiteInfo.PostalAddress.FormatPostalAddress(false, extendedInfo: true) == string.Empty)
                    {
                        return Resource.DriveTimeToSiteCalculation_MissingAddresses;
                    }
                }

                return Resource.DriveTimeToSiteCalculation_ToolTip;
            }
        }

        /// <summary>
        /// Unlike the field tooltips, this does not depend on the calculation method. License
        /// problems take precedence over communication errors.
        /// </summary>
        public string CalculateDistanceToSiteToolTip
        {
            get
            {
                if (!_onlineMapsService.IsMappingLicenseValid)
                {
                    return string.Format(Resource.DistanceToSiteCalculation_InvalidKey, FoundationResources.TechSupport_IntroductoryContactText);
                }

                return _onlineMapsService.HasCommunicationError
                    ? string.Format(Resource.DistanceToSiteCalculation_CalculationError, _onlineMapsService.CommunicationErrorMessage)
                    : Resource.CalculateDistanceToSite_ToolTip;
            }
        }

        /// <summary>
        /// At order level a price lock on the order or on any of its structures blocks editing. For
        /// example, an unlocked order with one locked structure gives false. Without the Update
        /// privilege it is false either way.
        /// </summary>
        public bool CanEditDeliverySettings
        {
            get
            {
                bool isPriceLocked = false;
                if (_structure != null)
                {
                    isPriceLocked = _structure.IsPriceLocked;
                }
                else if (_orderTransaction != null)
                {
                    isPriceLocked = _orderTransaction.IsPriceLocked || _orderTransaction.Structures.Any(s => s.IsPriceLocked);
                }

                return _isCostEnabled && !isPriceLocked;
            }
        }

        /// <summary>
        /// True for every method except DeliveryArea. For DeliveryArea it follows
        /// CanEditDeliverySettings.
        /// </summary>
        public bool CanEditDeliveryArea => this.Calculation.DeliveryCostMethod != DeliveryCostMethod.DeliveryArea || (this.Calculation.DeliveryCostMethod == DeliveryCostMethod.DeliveryArea && this.CanEditDeliverySettings);

        public ICommand TaxOnDeliveryCommand => _taxOnDeliveryCommand;

        public ICommand ClickCopyFromOTDeliveryCommand => _clickCopyFromOTDeliveryCommand;

        public ICommand DeliveryCostChangedCommand => _deliveryCostChangedCommand;

        public ICommand TotalDeliveryCostChangedCommand => _totalDeliveryCostChangedCommand;

        public ICommand OverrideTransactionDeliveryCommand => _overrideTransactionDeliveryCommand;

        public ICommand CalculateDistanceToSiteCommand => _calculateDistanceToSiteCommand;

        public ICommand OverrideDistanceToSiteCommand => _overrideDistanceToSiteCommand;

        public ICommand SendToMapCommand => _sendToMapCommand;

        /// <summary>
        /// Removes everything this tab attached to longer-lived objects: the event subscription,
        /// the handlers on the current job site and its address, and the area selection handler. It
        /// runs after the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_token);
            this.RemoveJobSiteInfoPropertyChanged(_jobSiteInfo);

            if (_deliveryAreas != null)
            {
                _deliveryAreas.CurrentChanged -= this.DeliveryAreas_CurrentChanged;
            }

            this.Validator = null;
        }

        /// <summary>
        /// Always returns the Delivery permission, whatever dataModel is.
        /// </summary>
        public object GetSecurityModel(object dataModel)
        {
            return ProjectManagementPermission.Delivery;
        }

        /// <summary>
        /// Runs when the user picks an area. Nothing happens if it matches the job site's current
        /// area.
        /// </summary>
        private void DeliveryAreas_CurrentChanged(object sender, EventArgs e)
        {
            if (DeliveryAreas.CurrentItem is IdValuePair idValuePair)
            {
                if (idValuePair.Id != JobSiteInfo?.SalesDeliveryAreaId)
                {
                    JobSiteInfo.SalesDeliveryAreaId = idValuePair.Id;

                    // At structure level the structure's own site gets the area only if it has
                    // none yet, so an area it already has is kept.
                    if (_structure?.JobSiteInfo != null && !_structure.JobSiteInfo.SalesDeliveryAreaId.HasValue)
                    {
                        _structure.JobSiteInfo.SalesDeliveryAreaId = idValuePair.Id;
                    }

                    // The calculator first applies the area's cost. The full cost is recalculated
                    // and published only when the active method is DeliveryArea.
                    _deliveryCostCalculator.SetCostToArea();

                    if (this.Calculation.DeliveryCostMethod == DeliveryCostMethod.DeliveryArea)
                    {
                        this.OnDeliveryCostChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the job site's property changes. A new SiteDbId refreshes the model path and
        /// name of every structure in the order and saves the shell right away. Latitude or
        /// longitude changes refresh the distance to site.
        /// </summary>
        private void OnJobSiteInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SiteDbId")
            {
                foreach (Structure structure in _orderTransaction.Structures)
                {
                    _modelFileReader.UpdateModelPathAndName(structure, _orderTransaction, false, null);
                }

                _controller.ExecuteShellSave(false);
            }
            else if (e.PropertyName == "Latitude" || e.PropertyName == "Longitude")
            {
                UpdateDistanceToSiteForSiteAddressChange();
            }
        }

        /// <summary>
        /// Any change to the site's postal address refreshes the distance, because the route
        /// depends on the address.
        /// </summary>
        private void OnPostalAddressPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateDistanceToSiteForSiteAddressChange();
        }

        /// <summary>
        /// When the distance is not auto-calculated, the map service's old error is cleared and the
        /// command and tooltip are refreshed, so the Calculate button is no longer blocked by an
        /// earlier failure. Structures sharing the order's site are always recalculated afterwards.
        /// </summary>
        private void UpdateDistanceToSiteForSiteAddressChange()
        {
            if (ShouldAutoCalculateDistanceToSite())
            {
                CalculateDistanceToSite();
            }
            else
            {
                _onlineMapsService.ClearCommunicationError();
                _calculateDistanceToSiteCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(() => CalculateDistanceToSiteToolTip);
            }

            CalculateDistanceToSiteForDependentStructures();
        }

        /// <summary>
        /// Used at structure level. Checked gives the structure its own calculation, created by the
        /// factory and costed to the area. Unchecked clears the structure's calculations, so
        /// SetCostCalculation falls back to the order's. The active calculation is then reselected
        /// and the cost recalculated.
        /// </summary>
        private void OverrideTransactionDelivery(bool? isOverridden)
        {
            if (isOverridden == true)
            {
                _structure.GetDeliveryCostCalculations().Add(
                    (DeliveryCostCalculation)_deliveryCostCalculationFactory.Create(_structure, _orderTransaction));

                _deliveryCostCalculator.SetCostToArea();
            }
            else
            {
                _structure.GetDeliveryCostCalculations().Clear();
            }

            this.SetCostCalculation();
            this.OnDeliveryCostChanged();
        }

        /// <summary>
        /// Loads the sales delivery areas for the facility's sales area block, limited to the
        /// DeliveryArea and BothArea list items. The parameter type follows the entity's level. If
        /// the provider returns no IdValuePair list, DeliveryAreas stays null.
        /// </summary>
        private void InitializeAssociates(BaseEntity Entity, Facility facility)
        {
            ISupplyAssociatesParameter supplyAssociatesParameter = Entity is OrderTransaction ? new OrderTransactionAssociatesParameter() : new StructureAssociatesParameter();

            var salesAreaId =
                ManagerBCMapper.Instance.GetManagerBC<SalesDeliveryAreaManagerBC, SalesDeliveryArea>()
                    .GetSalesDeliveryAreaBlock(facility)
                    .Id;

            var systemSelectionListItemIds = new[]
            {
                SystemSelectionListItemIds.DeliveryArea,
                SystemSelectionListItemIds.BothArea
            };

            supplyAssociatesParameter.BusinessLevelParameter =
                new BusinessLevelAssociatesParameter { CompaniesBlocksId = salesAreaId, SystemSelectionListIds = systemSelectionListItemIds };

            if (ProjectsAssociatesProvider.AssociatesProvider.GetAssociates(new[] { typeof(SalesDeliveryArea) }, supplyAssociatesParameter).TryGetValue(typeof(SalesDeliveryArea), out var associates) &&
                associates is IEnumerable<IdValuePair> deliveryAreas)
            {
                _deliveryAreaIdValuePairs.AddRange(deliveryAreas);
                DeliveryAreas = new ListCollectionView(_deliveryAreaIdValuePairs);

                // If no area matches the job site's area, null is passed and no area is selected.
                DeliveryAreas.MoveCurrentTo(DeliveryAreas.SourceCollection.Cast<IdValuePair>()
                    .FirstOrDefault(d => d.Id == JobSiteInfo.SalesDeliveryAreaId));

                // Sorting by Value is added after positioning. The selected item remains the same
                // object.
                DeliveryAreas.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));
                OnPropertyChanged(() => DeliveryAreas);

                // The handler is attached last, so positioning and sorting do not count as a user
                // selection and do not recalculate cost.
                DeliveryAreas.CurrentChanged += this.DeliveryAreas_CurrentChanged;
            }
        }

        /// <summary>
        /// Each activation refreshes whatever may have changed on other tabs: the shipping
        /// facility, the distance when that facility changed in auto mode, and the
        /// price-lock-dependent edit flags. IsActiveChanged is raised for deactivation as well.
        /// </summary>
        private void OnIsActiveChanged(EventArgs e)
        {
            if (this.IsActive)
            {
                if (!_hasBeenActivated)
                {
                    _hasBeenActivated = true;
                    this.InitializeAssociates(_entity, _ownerFacility);
                }

                bool isShippingFacilityChanged = false;

                if (_structure != null)
                {
                    if (_shippingFacility.Id != _structure.ShippingFacilityId)
                    {
                        _shippingFacility = _facilityManagerBC.Get(_structure.ShippingFacilityId);
                        isShippingFacilityChanged = true;
                    }
                }
                else if (_orderTransaction != null)
                {
                    if (_shippingFacility.Id != _orderTransaction.ShippingFacilityId)
                    {
                        _shippingFacility = _facilityManagerBC.Get(_orderTransaction.ShippingFacilityId);
                        isShippingFacilityChanged = true;
                    }
                }

                // A new shipping facility changes the route start, so the distance is
                // recalculated, but only in auto mode.
                if (isShippingFacilityChanged && ShouldAutoCalculateDistanceToSite())
                {
                    this.CalculateDistanceToSite();
                }

                OnPropertyChanged(() => CanEditDeliverySettings);
                OnPropertyChanged(() => CanEditDeliveryArea);
            }

            this.IsActiveChanged.RaiseEvent(this, e);
        }

        /// <summary>
        /// The calculator writes the new cost into the entity's pricing first, then the displayed
        /// total is read back. The PricingChangedEvent carries the entity id and shell id so
        /// listeners for this shell can update.
        /// </summary>
        private void OnDeliveryCostChanged()
        {
            _deliveryCostCalculator.CalculateDeliveryCost();
            this.DisplayDeliveryCost = ((IPriceableEntity)Entity).Pricing.DeliveryCost + ((IPriceableEntity)Entity).Pricing.DeliveryCostNotDistributed;

            _eventAggregator.GetEvent<PricingChangedEvent>()
                .Publish(new PricingChangedEventArgs(this, Entity.Id, _controller.ShellId));
        }

        /// <summary>
        /// The target is this structure, or at order level the first structure. If it has no
        /// calculation of its own, one is created and Calculation is reselected so the manual flag
        /// lands on the new object. The entered DisplayDeliveryCost then becomes the total.
        /// </summary>
        private void OnTotalDeliveryCostChanged()
        {
            Structure structure = _structure ?? _orderTransaction.GetStructures().First();

            if (structure.DeliveryCostCalculation == null)
            {
                structure.GetDeliveryCostCalculations().Add(
                    (DeliveryCostCalculation)_deliveryCostCalculationFactory.Create(structure, _orderTransaction));

                _deliveryCostCalculator.SetCostToArea();

                this.SetCostCalculation();
            }

            this.Calculation.IsManuallyChanged = true;
            _deliveryCostCalculator.SetTotalDeliveryCost(structure, this.DisplayDeliveryCost);
            this.OnDeliveryCostChanged();
        }

        /// <summary>
        /// Keeps the tab in line with data changed elsewhere in the same shell. At structure level
        /// a JobSiteInfo change moves the handlers from the old site to the structure's current one
        /// before the area is checked.
        /// </summary>
        private void OnDataChanged(DataChangedEventArgs args)
        {
            if (args.Data is JobSiteInfo && _structure != null)
            {
                RemoveJobSiteInfoPropertyChanged(_jobSiteInfo);
                _jobSiteInfo = _structure.JobSiteInfo;
                AddJobSiteInfoPropertyChanged(_jobSiteInfo);
            }

            // Runs for both levels; the first block has already rebound _jobSiteInfo to the
            // structure's current site, so the area shown follows the incoming data. DeliveryAreas
            // is set only once the tab has been activated, so the area is synced only after that.
            if (args.Data is JobSiteInfo jobSiteInfo && DeliveryAreas != null && (DeliveryAreas.CurrentItem as IdValuePair)?.Id != jobSiteInfo.SalesDeliveryAreaId)
            {
                DeliveryAreas.MoveCurrentTo(DeliveryAreas.SourceCollection.Cast<IdValuePair>()
                    .FirstOrDefault(d => d.Id == jobSiteInfo.SalesDeliveryAreaId));

                OnDeliveryCostChanged();
            }

            if (_entity is OrderTransaction)
            {
                if (args.Data is OrderTransaction orderTransaction)
                {
                    // Goes through the setter, so a changed level also rewrites the order's
                    // tax-on-delivery flag.
                    this.SelectedDistributionLevel = orderTransaction.DeliveryCostCalculation.DistributionLevel;

                    // An order-level change can carry a new site area. Recalculation happens only
                    // if the selection actually moves.
                    if (DeliveryAreas != null && (DeliveryAreas.CurrentItem as IdValuePair)?.Id != orderTransaction.JobSiteInfo.SalesDeliveryAreaId)
                    {
                        DeliveryAreas.MoveCurrentTo(DeliveryAreas.SourceCollection.Cast<IdValuePair>()
                            .FirstOrDefault(d => d.Id == orderTransaction.JobSiteInfo.SalesDeliveryAreaId));

                        OnDeliveryCostChanged();
                    }
                }
            }

            OnPropertyChanged(() => JobSiteInfo);
            OnPropertyChanged(() => IsJobSiteInfoEnabled);
        }

        /// <summary>
        /// The order's pricing fields are recalculated only while delivery is not hidden.
        /// </summary>
        private void OnTaxOnDeliveryChanged()
        {
            if (!this.OrderTransaction.DeliveryCostCalculation.HideDelivery)
            {
                _controller.PricingEngine.CalculateOTFields(this.OrderTransaction);
            }
        }

        /// <summary>
        /// Chooses which calculation the tab edits. A structure uses its own and falls back to the
        /// order's. An order with exactly one structure uses that structure's calculation when it
        /// has one. With zero or several structures the order's own is used; for example, an order
        /// with three structures edits the order calculation.
        /// </summary>
        private void SetCostCalculation()
        {
            var structure = _structure;

            if (structure == null && this.OrderTransaction.Structures.Count() == 1)
            {
                structure = this.OrderTransaction.Structures.First();
            }

            this.Calculation = structure?.DeliveryCostCalculation ?? this.OrderTransaction.DeliveryCostCalculation;
        }

        /// <summary>
        /// Only acts at structure level and for a definite checkbox state. Checked makes the
        /// structure share the order's JobSiteInfo object and id. Unchecked gives it a copy of the
        /// current site under its transaction database id.
        /// </summary>
        private void OnClickCopyFromOTDeliveryCommand(bool? isChecked)
        {
            if (!isChecked.HasValue || !(Entity is Structure structureLevel))
            {
                return;
            }

            // Handlers leave the old site before it is replaced, so edits to a site the structure
            // no longer uses are not handled here.
            RemoveJobSiteInfoPropertyChanged(structureLevel.JobSiteInfo);

            if (isChecked.Value)
            {
                structureLevel.JobSiteInfo = this.OrderTransaction.JobSiteInfo;
                structureLevel.JobSiteInfoId = this.OrderTransaction.JobSiteInfoId;
            }
            else
            {
                var copiedJobSiteInfo = JobSiteInfoBC.CreateCopyOfJobSite(structureLevel.JobSiteInfo, structureLevel.TransactionsDbId);
                structureLevel.JobSiteInfo = copiedJobSiteInfo;
                structureLevel.JobSiteInfoId = copiedJobSiteInfo.Id;
            }

            JobSiteInfo = structureLevel.JobSiteInfo;
            AddJobSiteInfoPropertyChanged(structureLevel.JobSiteInfo);

            // The area handler is detached while the list moves to the new site's area, so the
            // move does not write the area back or recalculate cost.
            DeliveryAreas.CurrentChanged -= this.DeliveryAreas_CurrentChanged;

            DeliveryAreas.MoveCurrentTo(DeliveryAreas.SourceCollection.Cast<IdValuePair>()
                .FirstOrDefault(d => d.Id == structureLevel.JobSiteInfo.SalesDeliveryAreaId));

            DeliveryAreas.CurrentChanged += this.DeliveryAreas_CurrentChanged;

            OnPropertyChanged(() => JobSiteInfo);
            OnPropertyChanged(() => IsJobSiteInfoEnabled);
        }

        /// <summary>
        /// Handles the job site and its postal address, if present.
        /// RemoveJobSiteInfoPropertyChanged must receive the same instance to undo it.
        /// </summary>
        private void AddJobSiteInfoPropertyChanged(JobSiteInfo jobSiteInfo)
        {
            if (jobSiteInfo != null)
            {
                jobSiteInfo.PropertyChanged += this.OnJobSiteInfoPropertyChanged;

                PostalAddress postalAddressStructure = jobSiteInfo.PostalAddress;
                if (postalAddressStructure != null)
                {
                    postalAddressStructure.PropertyChanged += this.OnPostalAddressPropertyChanged;
                }
            }
        }

        private void RemoveJobSiteInfoPropertyChanged(JobSiteInfo jobSiteInfo)
        {
            if (jobSiteInfo != null)
            {
                jobSiteInfo.PropertyChanged -= this.OnJobSiteInfoPropertyChanged;

                PostalAddress postalAddressStructure = jobSiteInfo.PostalAddress;
                if (postalAddressStructure != null)
                {
                    postalAddressStructure.PropertyChanged -= this.OnPostalAddressPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Tax on delivery comes from the company profile block details for the order's customer at
        /// the owner facility.
        /// </summary>
        private bool GetIsTaxOnDeliveryFromCompany()
        {
            return CompanyProfileBlockDetailsManagerBC
                .GetCompanyProfileBlockDetails(
                    ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>()
                        .Get(this.OrderTransaction.CustomerId), _ownerFacility).HasTaxOnDelivery;
        }

        private Guid ResolveFacilityId()
        {
            return _ownerFacility.Id;
        }

        /// <summary>
        /// True only in Override mode while the distance is not being edited by hand. For example,
        /// Override with editing off gives true, and Automatic always gives false.
        /// </summary>
        private bool ShouldAutoCalculateDistanceToSite()
        {
            return _distanceToSiteCalculationMethod == DistanceToSiteCalculationMethod.Override && !this.IsDistanceToSiteEditable;
        }

        /// <summary>
        /// Enabled only in Automatic mode, with a valid mapping license and no pending
        /// communication error.
        /// </summary>
        private bool CanCalculateDistanceToSite()
        {
            return _onlineMapsService.IsMappingLicenseValid
                   && !_onlineMapsService.HasCommunicationError
                   && _distanceToSiteCalculationMethod == DistanceToSiteCalculationMethod.Automatic;
        }

        /// <summary>
        /// The route starts at the shipping facility's default postal address. With no such
        /// address, or when the service returns false, both distance and drive time become 0. The
        /// setters mark HasChanges only when the stored values differ.
        /// </summary>
        private void CalculateDistanceToSite()
        {
            PostalAddress shippingFacilityAddress = _shippingFacility?.PostalAddresses.FirstOrDefault(pa => pa.IsDefault);
            if (shippingFacilityAddress == null)
            {
                this.DistanceToSite = 0;
                this.DriveTimeToSite = 0;
            }
            else
            {
                if (_onlineMapsService.GetRouteDrivingDistanceAndTime(
                        shippingFacilityAddress,
                        this.JobSiteInfo,
                        out float distanceToSite,
                        out int driveTimeInMinutes))
                {
                    this.DistanceToSite = distanceToSite;
                    this.DriveTimeToSite = driveTimeInMinutes;
                }
                else
                {
                    this.DistanceToSite = 0;
                    this.DriveTimeToSite = 0;
                }
            }

            // The service's error state may have changed during the call, so the command's
            // enablement and its tooltip are refreshed.
            _calculateDistanceToSiteCommand.RaiseCanExecuteChanged();
            OnPropertyChanged(() => CalculateDistanceToSiteToolTip);
        }

        /// <summary>
        /// Only at order level. Each structure that shares the order's job site id has its distance
        /// and time recalculated by the map service.
        /// </summary>
        private void CalculateDistanceToSiteForDependentStructures()
        {
            if (_structure != null)
            {
                return;
            }

            if (_orderTransaction != null)
            {
                foreach (Structure structure in _orderTransaction.Structures.Where(s => s.JobSiteInfoId == _orderTransaction.JobSiteInfoId))
                {
                    _onlineMapsService.CalculateStructureShippingDistanceAndTimeToSite(structure, _orderTransaction);
                }
            }
        }

        /// <summary>
        /// Unchecking in Override mode turns automatic calculation back on, so the distance is
        /// recalculated immediately. A null state is ignored.
        /// </summary>
        private void OverrideDistanceToSite(bool? isChecked)
        {
            if (!isChecked.HasValue)
            {
                return;
            }

            this.IsDistanceToSiteEditable = isChecked.Value;
            if (this.ShouldAutoCalculateDistanceToSite())
            {
                this.CalculateDistanceToSite();
            }
        }

        /// <summary>
        /// Opens the map for this entity. If the metadata type name cannot be loaded, the metadata
        /// name becomes the key's type name. The single entity key uses the entity's database id
        /// and id.
        /// </summary>
        private void SendToMap()
        {
            BusinessObjectMetadata bom = Metadata.GetBusinessObjectMetadata(this.IsStructureLevel ? Metadata.BusinessObjectStructure : Metadata.BusinessObjectOrderTransaction);
            Type entityType = Type.GetType(bom.TypeName);

            List<EntityKey> entityKeys = new List<EntityKey>()
            {
                new (bom.Id, _entity.DatabaseId.Value, _entity.Id, entityType is not null ? entityType.Name : bom.Name)
            };

            var queryPacket = this.BuildQueryPacket();

            _shellService.ShowMapWindow(queryPacket, bom, entityKeys);
        }

        /// <summary>
        /// Builds a query that selects the site reference, the first address line, the city and the
        /// shipping facility, using the structure or order transaction properties according to the
        /// level. The four are added in that order.
        /// </summary>
        private QueryPacket BuildQueryPacket()
        {
            QueryPacket result = new();

            QueryProperty siteReference = new();
            siteReference.BusinessProperty = (IPropertyMetadata)MetadataHelper.GetBusinessPropertyMetadata(
                this.IsStructureLevel
                    ? Metadata.StructureBusinessPropertyStructureReference
                    : Metadata.OrderTransactionBusinessPropertyOTReference
            );
            siteReference.IsSelected = true;

            QueryProperty siteAddress = new();
            siteAddress.BusinessProperty = (IPropertyMetadata)MetadataHelper.GetBusinessPropertyMetadata(
                this.IsStructureLevel
                    ? Metadata.StructureBusinessPropertyStructureSiteAddress1
                    : Metadata.OrderTransactionBusinessPropertyOTSiteAddress1
            );
            siteAddress.IsSelected = true;

            QueryProperty siteCity = new();
            siteCity.BusinessProperty = (IPropertyMetadata)MetadataHelper.GetBusinessPropertyMetadata(
                this.IsStructureLevel
                    ? Metadata.StructureBusinessPropertyStructureSiteCity
                    : Metadata.OrderTransactionBusinessPropertyOTSiteCity
            );
            siteCity.IsSelected = true;

            QueryProperty shippingFacility = new();
            shippingFacility.BusinessProperty = (IPropertyMetadata)MetadataHelper.GetBusinessPropertyMetadata(
                this.IsStructureLevel
                    ? Metadata.StructureBusinessPropertyStructureShippingFacility
                    : Metadata.OrderTransactionBusinessPropertyOTShippingFacility
            );
            shippingFacility.IsSelected = true;

            result.QueryProperties.Add(siteReference);
            result.QueryProperties.Add(siteAddress);
            result.QueryProperties.Add(siteCity);
            result.QueryProperties.Add(shippingFacility);

            return result;
        }
    }
}
