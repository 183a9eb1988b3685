/*
 * Backs the editing screen for one facility. It edits a clone of the controller's current
 * organization and keeps the cached original so changes can be thrown away, while five child view
 * models edit contacts, overview and dual-mode data and mark the screen as changed through their
 * DataChanged events. Refresh builds the Business shown next to the facility and then initializes
 * the contact and overview children; DiscardChanges copies the original back and calls Refresh
 * again. On save, the children's non-blank contact entries are written into the facility before
 * the base save, and in single-facility mode the business tax id is pushed down the hierarchy and
 * the Business is stored afterwards. Cleanup detaches the handlers the constructor attached.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.UserControls.DualMode;
using LormeNix.Common.UI.UserControls.EmailAddresses;
using LormeNix.Common.UI.UserControls.PhoneNumbers;
using LormeNix.Common.UI.UserControls.PostalAddresses;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Admin.UI.Shared;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Common.UI.ViewModel;
using System.Collections;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.Resources;
using LormeNix.Administration.BusinessEntities.ConfigurationBlocks.Facility;
using LormeNix.Fusion.Model;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class FacilityOverviewViewModel : SavableBaseViewModel, ISyncOnDemand, IAdminLockable, ICleanupable
    {
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAdminController _controller;
        private readonly CommonFunctionService _commonFunctionService;
        /// <summary>
        /// Cached instance with the same id as the working copy; it is only read here, as the
        /// source DiscardChanges deep-copies back over _facility.
        /// </summary>
        private readonly Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility _originalFacility;
        /// <summary>
        /// Working clone that the screen, validation and save all act on; being readonly, the same
        /// instance stays in place across discards.
        /// </summary>
        private readonly Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility _facility;
        /// <summary>
        /// Null until Refresh runs. In single-facility mode it is a clone of the operating company
        /// in which the matching facility has been swapped for _facility; otherwise it is the
        /// shared operating company itself.
        /// </summary>
        private Administration.BusinessEntities.BusinessOrganizationConfiguration.Business _business;
        private Administration.BusinessEntities.BusinessOrganizationConfiguration.Business _originalBusiness;
        private readonly OverviewUCViewModel _overviewUCViewModel;
        private readonly DualModeUCViewModel _dualModeUCViewModel;
        private readonly EmailAddressUCViewModel _emailAddressUCViewModel;
        private readonly PostalAddressUCViewModel _postalAddressUCViewModel;
        private readonly PhoneNumberUCViewModel _phoneNumberUCViewModel;
        private readonly SystemConfigurationService _systemConfigurationService;
        /// <summary>
        /// Given a deferred LINQ query in the constructor, so the registration check runs again
        /// each time the list is enumerated rather than once.
        /// </summary>
        private readonly IEnumerable<Country> _countries = new List<Country>();
        private readonly ICommand _openWebsiteCommand;
        private readonly ICommand _facilityTypeChangedCommand;
        /// <summary>
        /// Read from the controller in the constructor and again in Refresh; the two mode
        /// properties read it without raising change notifications.
        /// </summary>
        private bool _isMultipleFacilityMode;
        private readonly int _maximumXMLCharacterCount = 1000; // Maximum character count for XML fields in the data store

        public FacilityOverviewViewModel(IEventAggregator eventAggregator,
            IAdminController controller, DualModeUCViewModel dualModeUCViewModel,
            EmailAddressUCViewModel emailAddressUCViewModel,
            PhoneNumberUCViewModel phoneNumberUCViewModel,
            PostalAddressUCViewModel postalAddressUCViewModel,
            OverviewUCViewModel overviewUCViewModel,
            CommonFunctionService commonFunctionService,
            SystemConfigurationService systemConfigurationService,
            SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _commonFunctionService = commonFunctionService;
            _systemConfigurationService = systemConfigurationService;
            _dualModeUCViewModel = dualModeUCViewModel;
            _emailAddressUCViewModel = emailAddressUCViewModel;
            _phoneNumberUCViewModel = phoneNumberUCViewModel;
            _postalAddressUCViewModel = postalAddressUCViewModel;
            _overviewUCViewModel = overviewUCViewModel;

            _openWebsiteCommand = new DelegateCommand<string>(commonFunctionService.OpenWebsite);

            // Any edit in a child view model marks the whole screen as changed; Cleanup removes
            // these same five handlers.
            _dualModeUCViewModel.DataChanged += OnDataChanged;
            _emailAddressUCViewModel.DataChanged += OnDataChanged;
            _overviewUCViewModel.DataChanged += OnDataChanged;
            _phoneNumberUCViewModel.DataChanged += OnDataChanged;
            _postalAddressUCViewModel.DataChanged += OnDataChanged;
            _facilityTypeChangedCommand = new DelegateCommand<object>(FacilityTypeChanged);
            // The current organization must be a Facility, since otherwise the as-cast yields null
            // and the Facility.Id read on the next line throws. The clone has to exist first
            // because that cache lookup reads its id through the Facility property.
            _facility = (_controller.CurrentOrganization as Organization).Clone() as Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
            _originalFacility = EntityCacheFactory.Instance.GetCache<Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>().GetValue(Facility.Id);

            // The facility-edit lock is keyed to the working clone, which shares its id with the
            // cached original.
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.FacilityEditLockingId, _facility);
            _countries = Fusion.Model.ApplicationModel.Countries.Where(c => Fusion.Model.ApplicationModel.IsCountryRegistered(c.Name));
            _isMultipleFacilityMode = !_controller.IsSingleFacility;

            // Only the dual-mode child is initialized here; the e-mail, phone, postal and overview
            // children are set up in InitializeOverview, which Refresh calls.
            _dualModeUCViewModel.Initialize(_facility.Id);
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;
        /// <summary>
        /// Reads Facility.DefaultCountry.Name, so the facility needs a default country before this
        /// is bound.
        /// </summary>
        public bool EnableCountrySelector => ApplicationModel.IsCountryRegistered(Facility.DefaultCountry.Name);
        public IEnumerable<Country> Countries => _countries;
        public Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility Facility => _facility;

        public Administration.BusinessEntities.BusinessOrganizationConfiguration.Business Business
        {
            get => _business;
            private set => SetObject(ref _business, value, nameof(Business));
        }

        public Administration.BusinessEntities.BusinessOrganizationConfiguration.Business OriginalBusiness
        {
            get => _originalBusiness;
            private set => SetObject(ref _originalBusiness, value, nameof(OriginalBusiness));
        }

        public bool IsMultipleFacilityMode => _isMultipleFacilityMode;

        public bool IsSingleFacilityMode => !_isMultipleFacilityMode;

        public OverviewUCViewModel OverviewUCViewModel => _overviewUCViewModel;

        public DualModeUCViewModel DualModeUCViewModel => _dualModeUCViewModel;

        public EmailAddressUCViewModel EmailAddressUCViewModel => _emailAddressUCViewModel;

        public ICommand OpenWebsiteCommand => _openWebsiteCommand;

        public PostalAddressUCViewModel PostalAddressUCViewModel => _postalAddressUCViewModel;

        public PhoneNumberUCViewModel PhoneNumberUCViewModel => _phoneNumberUCViewModel;
        public ICommand FacilityTypeChangedCommand => _facilityTypeChangedCommand;

        /// <summary>
        /// Builds a new array holding the same eleven types on every read.
        /// </summary>
        public Type[] EntityTypes
        {
            get
            {
                var entityTypeList = new List<Type>();
                entityTypeList.Add(typeof(IConfigurationBlock));
                entityTypeList.Add(typeof(IOrganization));
                entityTypeList.Add(typeof(WorkStation));
                entityTypeList.Add(typeof(WorkStationCapacity));
                entityTypeList.Add(typeof(LaborCostSchemeFacility));
                entityTypeList.Add(typeof(MaterialCostCategoryFacility));
                entityTypeList.Add(typeof(FacilityProduct));
                entityTypeList.Add(typeof(DeliveryCostToArea));
                entityTypeList.Add(typeof(FacilityService));
                entityTypeList.Add(typeof(PricingSetting));
                entityTypeList.Add(typeof(TrackingPointFacility));

                return entityTypeList.ToArray();
            }
        }

        public bool InclusiveIndication => false;

        /// <summary>
        /// Adds one rule to the base rules. An exit message of 1001 characters exceeds the limit of
        /// 1000 and fails, while exactly 1000 characters or a null message passes.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            var brokenRule = base.Validate();
            if (Facility.ExitMessage != null && Facility.ExitMessage.Length > _maximumXMLCharacterCount)
            {
                brokenRule.Add(new BrokenRule(Resource.Facility_ExitMessageExceedsStorageLimit));
            }
            return brokenRule;
        }

        /// <summary>
        /// Undoes the constructor's DataChanged subscriptions and detaches the property-changed
        /// handlers of the phone, postal and e-mail children; after this, child edits no longer set
        /// HasChanges.
        /// </summary>
        public void Cleanup()
        {
            _phoneNumberUCViewModel.RemovePropertyChangedEventHandler();
            _postalAddressUCViewModel.RemovePropertyChangedEventHandler();

            _dualModeUCViewModel.DataChanged -= OnDataChanged;
            _emailAddressUCViewModel.RemovePropertyChangedEventHandler();
            _emailAddressUCViewModel.DataChanged -= OnDataChanged;
            _overviewUCViewModel.DataChanged -= OnDataChanged;
            _phoneNumberUCViewModel.DataChanged -= OnDataChanged;
            _postalAddressUCViewModel.DataChanged -= OnDataChanged;
        }

        /// <summary>
        /// Copies the cached original into the working clone in place, so the lock and children
        /// keep pointing at the same instance, then rebuilds Business and reinitializes the
        /// children from the restored values.
        /// </summary>
        public override void DiscardChanges()
        {
            ManagerBCHelper.DeepCopy(_originalFacility, Facility, EntityCacheFactory.Instance.GetCache<Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>());
            Refresh();
        }

        public void Refresh()
        {
            // In single-facility mode the business is a private clone, so the facility swap and
            // later tax id changes land on this copy rather than on the shared operating company
            // object.
            if (_controller.IsSingleFacility)
            {
                Business = Fusion.Model.ApplicationModel.OperatingCompany.Clone() as Administration.BusinessEntities.BusinessOrganizationConfiguration.Business;
                UpdateFacilityInBusiness(Business, Facility);
            }
            else
            {
                // Multiple-facility mode uses the shared operating company directly; DoSave never
                // stores the business in this mode.
                Business = Fusion.Model.ApplicationModel.OperatingCompany;
            }
            // Written to the field rather than through the OriginalBusiness setter, so no change
            // notification is raised for it.
            _originalBusiness = EntityCacheFactory.Instance.GetCache<Administration.BusinessEntities.BusinessOrganizationConfiguration.Business>().GetValue(Business.Id);

            _isMultipleFacilityMode = !_controller.IsSingleFacility;

            if (_controller.IsSingleFacility)
            {
                // A single facility has its product type reset to None on every refresh, which
                // drops flags toggled through FacilityTypeChangedCommand.
                _facility.ProductType = Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityTypes.None;
            }

            List<BaseEntity> entities = new List<BaseEntity> { _facility };
            _controller.RefreshModels(entities, this);
            InitializeOverview();
        }

        /// <summary>
        /// Returns ValidResult without saving anything when there is no facility. In
        /// single-facility mode with a business, the base result is replaced by the business insert
        /// or update result, and the business is stored only when the base save reported no error.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            if (Facility != null)
            {
                // Blank rows left in the contact editors are dropped before the lists are written
                // back onto the facility.
                OrganizationBC.SetPhoneNumbers(Facility, PhoneNumberBC.GetNonBlankPhoneNumbers(PhoneNumberUCViewModel.PhoneNumbers));
                OrganizationBC.SetEmailAddresses(Facility, EmailAddressBC.GetNonBlankEmailAddresses(EmailAddressUCViewModel.EmailAddresses));
                OrganizationBC.SetPostalAddresses(Facility, PostalAddressBC.GetNonBlankPostalAddresses(PostalAddressUCViewModel.PostalAddresses));
                // The dual-mode child saves its own data before the base save runs.
                DualModeUCViewModel.DoSave();
                if (IsSingleFacilityMode && Business != null)
                {
                    // Runs before the base save so the facility already carries the business tax
                    // id when it is stored.
                    UpdateTaxIdInBusinessHierarchyContainingFacility(Business, Facility, Business.TaxId);
                }
                ResultInfo result = base.DoSave();
                if (!result.HasError && IsSingleFacilityMode && Business != null)
                {
                    CommonService commonService = new CommonService();
                    IEnumerable<HistoryRecord> historyRecords = GetHistoryRecords();

                    // AddNew mode inserts the business clone; any other mode updates it, both with
                    // the same history records.
                    if (Mode == Foundation.UI.ViewModel.Mode.AddNew)
                    {
                        result = commonService.Insert(Business, historyRecords);
                    }
                    else
                    {
                        result = commonService.Update(Business, historyRecords);
                    }
                }
                return result;
            }

            return ResultInfo.ValidResult;
        }

        /// <summary>
        /// Stamps taxId on every business from the root down to the one listing the facility, and
        /// on the facility. For root R containing B1 containing B2, which lists the facility, the
        /// search adds B2 then B1 and this method adds R. If no business lists the facility, no
        /// business changes but the facility still gets the tax id.
        /// </summary>
        private void UpdateTaxIdInBusinessHierarchyContainingFacility(Administration.BusinessEntities.BusinessOrganizationConfiguration.Business business, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility, string taxId)
        {
            List<Administration.BusinessEntities.BusinessOrganizationConfiguration.Business> businessesToUpdate = new List<Administration.BusinessEntities.BusinessOrganizationConfiguration.Business>();

            if (BusinessHierarchyContainsFacility(business, facility.Id, ref businessesToUpdate))
            {
                businessesToUpdate.Add(business);
            }

            foreach (var business_ in businessesToUpdate)
            {
                business_.TaxId = taxId;
            }

            facility.TaxId = taxId;
        }


        /// <summary>
        /// Depth-first search that returns true as soon as a business lists the facility directly.
        /// On the way back up each child on the path is appended, but the business passed in at the
        /// top level never is, so the caller adds it. Only the first branch holding the facility is
        /// followed.
        /// </summary>
        private bool BusinessHierarchyContainsFacility(Administration.BusinessEntities.BusinessOrganizationConfiguration.Business business, Guid facilityId, ref List<Administration.BusinessEntities.BusinessOrganizationConfiguration.Business> businessesToUpdate)
        {
            if (business.Facilities.Any(f => f.Id == facilityId))
            {
                return true;
            }

            foreach (Administration.BusinessEntities.BusinessOrganizationConfiguration.Business businessItem in business.Businesses)
            {
                if (BusinessHierarchyContainsFacility(businessItem, facilityId, ref businessesToUpdate))
                {
                    businessesToUpdate.Add(businessItem);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// After an error-free save the default country is re-pointed at the cached instance before
        /// the base post-save runs.
        /// </summary>
        protected override void PostSave(ResultInfo info)
        {
            if (Facility != null)
            {
                if (!info.HasError)
                {
                    InitializeDefaultCountry();
                }
            }

            base.PostSave(info);
        }

        /// <summary>
        /// Descends depth-first and stops going deeper in a branch once ReplaceFacilityWithClone
        /// reports a swap at that level; sibling branches are still visited.
        /// </summary>
        private void UpdateFacilityInBusiness(Administration.BusinessEntities.BusinessOrganizationConfiguration.Business business, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility clonedFacility)
        {
            if (business.ReplaceFacilityWithClone(clonedFacility))
            {
                return;
            }

            foreach (var subBusiness in business.Businesses)
            {
                UpdateFacilityInBusiness(subBusiness, clonedFacility);
            }
        }

        protected override object GetModel()
        {
            return _facility;
        }

        /// <summary>
        /// Toggles the flag sent from the view with XOR: if ProductType holds A|B, passing B leaves
        /// A and passing B again restores A|B. Parameters of any other type are ignored.
        /// </summary>
        private void FacilityTypeChanged(object parameter)
        {
            if (parameter is Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityTypes)
            {
                _facility.ProductType ^= (Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityTypes)parameter;
            }
        }

        /// <summary>
        /// Fetches the e-mail, phone and postal type lists and hands each child the facility's
        /// current collections, which DoSave later replaces with the children's non-blank entries.
        /// The phone child gets every application country, not the filtered Countries list, and the
        /// overview child gets Business as set by Refresh.
        /// </summary>
        private void InitializeOverview()
        {
            InitializeDefaultCountry();

            DualModeUCViewModel.Initialize(Facility.Id);
            var emailAddressTypeList = Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.EmailAddressType, false);
            EmailAddressUCViewModel.Initialize(emailAddressTypeList, Facility.EmailAddresses, Facility, this);
            var electronicLocationTypeList = Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PhoneNumberType, false);
            PhoneNumberUCViewModel.Initialize(electronicLocationTypeList, Facility.PhoneNumbers, Facility, Fusion.Model.ApplicationModel.Countries);
            var postalAddressTypeList = Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PostalAddressType, false);
            PostalAddressUCViewModel.Initialize(postalAddressTypeList, Facility.PostalAddresses, Facility);
            OverviewUCViewModel.Initialize(Business, this);
        }

        /// <summary>
        /// Replaces the facility's default country with the cached instance of the same id; it
        /// reads DefaultCountry.Id, so a facility without a default country throws here.
        /// </summary>
        private void InitializeDefaultCountry()
        {
            Facility.DefaultCountry = EntityCacheFactory.Instance.GetCache<Country>().GetValue(Facility.DefaultCountry.Id);
        }

        /// <summary>
        /// Shared by all five children; it only sets the flag and never clears it.
        /// </summary>
        private void OnDataChanged(object sender, EventArgs e)
        {
            HasChanges = true;
        }
    }
}
