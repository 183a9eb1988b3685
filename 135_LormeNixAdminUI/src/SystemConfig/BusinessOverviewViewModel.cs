/*
 * Edits a cloned copy of a business, either the operating company or the controller's current
 * organization depending on the navigation key, through four child view models for overview,
 * email, postal and phone data. A DataChanged event from any of these children sets HasChanges.
 * Refresh reloads the cached original, refreshes the model through the controller, reinitializes
 * every child and the pricing lists, and then clears HasChanges. Saving first writes the non-blank
 * contact entries from the children back onto the clone and then calls the base save, and a
 * successful save reinitializes the children. DiscardChanges deep-copies the cached original over
 * the clone, and Cleanup detaches the handlers that the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Interfaces;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Admin.UI.BusinessOverview;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Admin.UI.ViewModels.ProductServices;
using LormeNix.Admin.UI.ViewModels.UserProductivityViewModels;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SecurityFramework;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Base;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.UserControls.EmailAddresses;
using LormeNix.Common.UI.UserControls.PhoneNumbers;
using LormeNix.Common.UI.UserControls.PostalAddresses;
using LormeNix.Common.UI.Utilities;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.ViewModel.LockingSecurity;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.UI.Interfaces;
using Prism.Commands;
using Prism.Events;
using LormeNix.Admin.UI.CommonFunction;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.Administration.BusinessEntities.SecurityFramework;

namespace LormeNix.Admin.UI.SystemConfig
{
    public sealed class BusinessOverviewViewModel : SavableBaseViewModel, ISyncOnDemand, IAdminLockable, ICleanupable
    {
        #region Fields

        /// <summary>
        /// Built once in the constructor from the business-overview locking id and the working
        /// clone.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAdminController _controller;
        private readonly InquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
        private readonly CommonFunctionService _commonFunctionService;
        /// <summary>
        /// Cached business read in Refresh; DiscardChanges copies from it, so it stays null until
        /// Refresh or the OriginalBusiness setter assigns it.
        /// </summary>
        private Business _originalBusiness;

        /// <summary>
        /// Working clone produced by GetBusiness; every edit and save goes through this instance,
        /// not through the cached entity.
        /// </summary>
        private readonly Business _business;
        private readonly OverviewUCViewModel _overviewUCViewModel;
        private readonly EmailAddressUCViewModel _emailAddressUCViewModel;
        private readonly PostalAddressUCViewModel _postalAddressUCViewModel;
        private readonly PhoneNumberUCViewModel _phoneNumberUCViewModel;
        private readonly DelegateCommand<string> _openWebsiteCommand;

        #endregion

        #region Propoerties

        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        public Business Business
        {
            get { return _business; }
        }

        public Business OriginalBusiness
        {
            get { return _originalBusiness; }
            set
            {
                // Assigns and notifies only when the value differs; Refresh writes the field
                // directly, so it raises no change notification for this property.
                if (!Equals(_originalBusiness, value))
                {
                    _originalBusiness = value;
                    OnPropertyChanged("OriginalBusiness");
                }
            }
        }

        public OverviewUCViewModel OverviewUCViewModel
        {
            get { return _overviewUCViewModel; }
        }

        public EmailAddressUCViewModel EmailAddressUCViewModel
        {
            get { return _emailAddressUCViewModel; }
        }

        public ICommand OpenWebsiteCommand
        {
            get { return _openWebsiteCommand; }
        }

        public PostalAddressUCViewModel PostalAddressUCViewModel
        {
            get { return _postalAddressUCViewModel; }
        }

        public PhoneNumberUCViewModel PhoneNumberUCViewModel
        {
            get { return _phoneNumberUCViewModel; }
        }

        #endregion

        #region Constructors

        public BusinessOverviewViewModel(
            IEventAggregator eventAggregator,
            IAdminController controller,
            InquiriesQuotesOrdersService inquiriesQuotesOrdersService,
            EmailAddressUCViewModel emailAddressUCViewModel,
            PhoneNumberUCViewModel phoneNumberUCViewModel,
            PostalAddressUCViewModel postalAddressUCViewModel,
            OverviewUCViewModel overviewUCViewModel,
            CommonFunctionService commonFunctionService,
            NavigationItem navigationItem,
            SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _inquiriesQuotesOrdersService = inquiriesQuotesOrdersService;
            _commonFunctionService = commonFunctionService;
            _emailAddressUCViewModel = emailAddressUCViewModel;
            _phoneNumberUCViewModel = phoneNumberUCViewModel;
            _postalAddressUCViewModel = postalAddressUCViewModel;
            _overviewUCViewModel = overviewUCViewModel;
            // Binds the command straight to the service, so the bound string parameter is passed
            // on unchanged.
            _openWebsiteCommand = new DelegateCommand<string>(commonFunctionService.OpenWebsite);

            // These four subscriptions are removed in Cleanup; until then each child holds a
            // reference back to this view model.
            _emailAddressUCViewModel.DataChanged += OnDataChanged;
            _overviewUCViewModel.DataChanged += OnDataChanged;
            _phoneNumberUCViewModel.DataChanged += OnDataChanged;
            _postalAddressUCViewModel.DataChanged += OnDataChanged;

            // Throws for a null navigation item or an unrecognized key, so construction fails in
            // both cases; the children are not initialized here but in InitializeBusinessOverview.
            _business = GetBusiness(navigationItem);
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.BusinessOverviewLockingId, _business);
            // Standard is always offered, and Market and Region are added only when the business
            // qualifies; a business that passes only ValidToBeRegion gets Standard and Region.
            AvailableBusinessTypes = new List<BusinessType> { BusinessType.Standard };
            if (_business.ValidToBeMarket())
            {
                AvailableBusinessTypes.Add(BusinessType.Market);
            }

            if (_business.ValidToBeRegion())
            {
                AvailableBusinessTypes.Add(BusinessType.Region);
            }
        }
        #endregion

        #region ICleanupable implementation
        public void Cleanup()
        {
            // The overview child gets no RemovePropertyChangedEventHandler call here, only its
            // DataChanged unsubscription below.
            _phoneNumberUCViewModel.RemovePropertyChangedEventHandler();
            _postalAddressUCViewModel.RemovePropertyChangedEventHandler();
            _emailAddressUCViewModel.RemovePropertyChangedEventHandler();
            _emailAddressUCViewModel.DataChanged -= OnDataChanged;
            _overviewUCViewModel.DataChanged -= OnDataChanged;
            _phoneNumberUCViewModel.DataChanged -= OnDataChanged;
            _postalAddressUCViewModel.DataChanged -= OnDataChanged;
        }
        #endregion

        #region Saving

        protected override object GetModel()
        {
            return Business;
        }

        /// <summary>
        /// Contact lists are edited in the children, so they must be copied onto the business
        /// before the base save runs.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            if (Business != null)
            {
                // Blank rows are dropped before they are stored; for example, three phone rows of
                // which one is blank leave two numbers on the business.
                OrganizationBC.SetPhoneNumbers(Business, PhoneNumberBC.GetNonBlankPhoneNumbers(PhoneNumberUCViewModel.PhoneNumbers));
                OrganizationBC.SetEmailAddresses(Business, EmailAddressBC.GetNonBlankEmailAddresses(EmailAddressUCViewModel.EmailAddresses));
                OrganizationBC.SetPostalAddresses(Business, PostalAddressBC.GetNonBlankPostalAddresses(PostalAddressUCViewModel.PostalAddresses));

                return base.DoSave();
            }
            else
            {
                // With no business there is nothing to save, and the save is reported as valid.
                return ResultInfo.ValidResult;
            }
        }

        protected override void PostSave(ResultInfo info)
        {
            // Children are reinitialized only after a successful save, so a failed save leaves the
            // user's edits on screen.
            if (Business != null && !info.HasError)
            {
                InitializeBusinessOverview();
            }

            base.PostSave(info);
        }

        #endregion

        #region Initialize Methods

        private Business GetBusiness(NavigationItem navigationItem)
        {
            if (navigationItem == null)
            {
                throw new ArgumentNullException("navigationItem");
            }
            switch (navigationItem.Key)
            {
                case "OperatingCompanyOverview":
                    // Cloning isolates the edits from the shared ApplicationModel instance until a
                    // save.
                    return ApplicationModel.OperatingCompany.Clone() as Business;

                case "BusinessOverview":
                    // Same isolation for the controller's current organization.
                    return _controller.CurrentOrganization.Clone() as Business;

                default:
                    throw new ArgumentException("Value has invalid key.", "navigationItem");
            }
        }

        /// <summary>
        /// Contact children come first, then the overview child, then mode and data setup, and last
        /// the pricing lookup lists.
        /// </summary>
        public void InitializeBusinessOverview()
        {
            InitializePhoneNumberUCViewModel();
            InitializePostalAddressUCViewModel();
            InitializeEmailAddressUCViewModel();
            InitializeOverviewUCViewModel();
            InitializeData();
            InitializePricingDefault();
        }

        private void InitializePricingDefault()
        {
            // Managers are looked up by entity type name; when the lookup does not return a
            // manager of the expected type, the matching lists keep their previous values.
            var taxRateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC(typeof(TaxRateGroup).Name) as TaxRateGroupManagerBC;
            if (taxRateGroupManagerBC != null)
            {
                TaxRateGroup = taxRateGroupManagerBC.GetActiveTaxRateGroupsWithBlankItem(Business);
                // The pricing list properties are private-set auto-properties that raise no
                // notification, so each assignment is announced by hand.
                OnPropertyChanged("TaxRateGroup");
            }

            var rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC(typeof(RateGroup).Name) as RateGroupManagerBC;
            if (rateGroupManagerBC != null)
            {
                // Each list includes a blank entry, as the manager method names state.
                DiscountRateGroup = rateGroupManagerBC.GetActiveDiscountGroupsWithBlankItem(Business);
                OnPropertyChanged("DiscountRateGroup");

                MarkupRateGroup = rateGroupManagerBC.GetActiveMarkupGroupsWithBlankItem(Business);
                OnPropertyChanged("MarkupRateGroup");
            }
        }

        private void InitializeEmailAddressUCViewModel()
        {
            var emailAddressTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.EmailAddressType, false);
            // Only the email and overview children receive this view model as an extra argument.
            EmailAddressUCViewModel.Initialize(emailAddressTypes, Business.EmailAddresses, Business, this);
        }
        public void InitializeOverviewUCViewModel()
        {
            OverviewUCViewModel.Initialize(Business, this);
        }

        private void InitializePostalAddressUCViewModel()
        {
            var postalAddressTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AddressType, false);
            PostalAddressUCViewModel.Initialize(postalAddressTypes, Business.PostalAddresses, Business);
        }

        private void InitializePhoneNumberUCViewModel()
        {

            var phoneNumberTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PhoneNumberType, false);
            // The phone child also receives the application's country list.
            PhoneNumberUCViewModel.Initialize(phoneNumberTypes, Business.PhoneNumbers, Business, ApplicationModel.Countries);
        }

        private void InitializeData()
        {
            Mode = Mode.Edit;
            if (Mode == Mode.AddNew)
            {
                var parentBusiness = Business.Parent as Business;
                if (parentBusiness != null)
                {
                    if (parentBusiness.IsOperatingCompany)
                    {
                        Business.Active = ActiveStatus.Active;
                    }
                    else
                    {
                        Business.Active = parentBusiness.Active;
                    }
                }

                var newBusinessId = TransactionManager.DefaultInstance.ExecuteCustomFunction(
                    BusinessBC.CustomFunction.AutoGenerateBusinessId,
                    typeof(Business),
                    Business.Id,
                    null) as string;
                Business.BusinessID = newBusinessId;
            }
        }
        private void OnDataChanged(object sender, EventArgs e)
        {
            // Any child edit marks the view dirty; within this class only Refresh sets HasChanges
            // back to false.
            HasChanges = true;
        }
        #endregion

        #region Overidden methods (ISavableViewModel)

        public override void DiscardChanges()
        {
            // Restores the working clone in place from the cached original, so bindings to
            // Business stay valid, and then reinitializes the children so they show the restored
            // values.
            ManagerBCHelper.DeepCopy(_originalBusiness, Business, EntityCacheFactory.Instance.GetCache<Business>());
            InitializeBusinessOverview();
        }
        #endregion

        #region ISyncOnDemand Implementation

        public Type[] EntityTypes
        {
            get
            {
                // A new array is built on every read, so callers cannot change a shared list.
                var result = new List<Type>
                {
                    typeof(IConfigurationBlock),
                    typeof(IOrganization),
                    typeof(WorkStation),
                    typeof(WorkStationCapacity),
                    typeof(LaborCostSchemeFacility),
                    typeof(MaterialCostCategoryFacility),
                    typeof(FacilityProduct),
                    typeof(DeliveryCostToArea),
                    typeof(FacilityService),
                    typeof(PricingSetting),
                    typeof(TrackingPointFacility)
                };
                return result.ToArray();
            }
        }

        public bool InclusiveIndication
        {
            get
            {
                // Always false for this view.
                return false;
            }
        }

        /// <summary>
        /// Set only in Refresh as the inverse of the controller's single-facility flag; it stays
        /// false until the first Refresh and raises no change notification.
        /// </summary>
        private bool _isMultipleFacilityMode;
        public bool IsMultipleFacilityMode
        {
            get { return _isMultipleFacilityMode; }
        }

        public void Refresh()
        {
            // The original is captured from the entity cache before the controller refreshes the
            // working model.
            _originalBusiness = EntityCacheFactory.Instance.GetCache<Business>().GetValue(Business.Id);
            _isMultipleFacilityMode = !_controller.IsSingleFacility;
            var models = new List<BaseEntity> { Business };
            _controller.RefreshModels(models, this);
            // Reinitialization follows the model refresh so the children read the refreshed
            // values.
            InitializeBusinessOverview();
            // Cleared last, after reinitialization, so the view starts without pending changes
            // after a refresh.
            HasChanges = false;
        }

        /// <summary>
        /// These three lists are null until InitializePricingDefault fills them.
        /// </summary>
        public ICollectionView TaxRateGroup { get; private set; }
        public ICollectionView DiscountRateGroup { get; private set; }
        public ICollectionView MarkupRateGroup { get; private set; }

        public List<BusinessType> AvailableBusinessTypes { get; private set; }

        #endregion
    }
}
