using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.Events;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using BrokenRule = LormeNix.Foundation.Validation.BrokenRule;
using Type = System.Type;
using ResultInfo = LormeNix.Foundation.Validation.ResultInfo;
using FusionResource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    /// <summary>
    /// ViewModel for the Company Profile
    /// </summary>
    public class CompanyProfileViewModel : SavableBaseViewModel, ICleanupable
    {
        #region Member Variables

        private readonly int CustomerTabIndex;
        /// <summary>
        /// Index of the contacts tab in the dialog. CustomerTabIndex keeps its default of zero.
        /// </summary>
        private readonly int ContactTabIndex = 2;

        private CompanyProfile _companyProfile;
        private CompanyProfileBlockRelation _companyProfileBlockRelation;
        private List<CompanyProfileBlockRelation> _assignedRelations;
        private readonly InquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
        private readonly CompanyProfileTabViewModel _companyProfileTabViewModel;
        private readonly FinancialsViewModel _financialsViewModel;
        private readonly ContactViewModel _contactViewModel;
        private readonly AttachmentsViewModel _attachmentsViewModel;
        private readonly Guid _shellId;
        private readonly DelegateCommand _cancelCommand;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAdminSyncManager _syncManager;


        private readonly DelegateCommand _saveCompanyProfileCommand;
        private string _title;
        private string _standardTitle;
        private bool _isCompanyDetailsVisible;
        private bool _isAttachmentsVisible;
        private bool _isSaveCanceled;
        private int _selectedTabIndex;
        /// <summary>
        /// Object that contains the module locks for the block
        /// </summary>
        private EntityLock _entityLock;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CompanyProfileViewModel"/> class.
        /// </summary>
        /// <param name="companyProfileTabViewModel">The company profile tab view model.</param>
        /// <param name="financialsViewModel">The financials view model.</param>
        /// <param name="contactViewModel">The contact view model.</param>
        /// <param name="attachmentsViewModel">The attachments view model.</param>
        /// <param name="shellId">Id of the Shell</param>
        /// <param name="dependencies">Common view model dependencies</param>
        public CompanyProfileViewModel(IEventAggregator eventAggregator, IAdminSyncManager syncManager, InquiriesQuotesOrdersService inquiriesQuotesOrdersService, CompanyProfileTabViewModel companyProfileTabViewModel, FinancialsViewModel financialsViewModel, ContactViewModel contactViewModel, AttachmentsViewModel attachmentsViewModel, Guid shellId, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _inquiriesQuotesOrdersService = inquiriesQuotesOrdersService;
            _companyProfileTabViewModel = companyProfileTabViewModel;
            _financialsViewModel = financialsViewModel;
            _contactViewModel = contactViewModel;
            _attachmentsViewModel = attachmentsViewModel;
            _shellId = shellId;
            _syncManager = syncManager;

            _cancelCommand = new DelegateCommand(() =>
            {
                Cancel();
            });


            _saveCompanyProfileCommand = new DelegateCommand(
                () => Save(),
                () => HasChanges && CanSave());


            _eventAggregator = eventAggregator;

            // Each child control's DataChanged feeds HasChanges. Cleanup removes the same
            // subscriptions.
            if (_companyProfileTabViewModel != null)
            {
                if (_companyProfileTabViewModel.EmailAddressUCViewModel != null)
                {
                    _companyProfileTabViewModel.EmailAddressUCViewModel.DataChanged += OnUserControlDataChanged;
                }

                if (_companyProfileTabViewModel.PhoneNumberUCViewModel != null)
                {
                    _companyProfileTabViewModel.PhoneNumberUCViewModel.DataChanged += OnUserControlDataChanged;
                }

                if (_companyProfileTabViewModel.PostalAddressUCViewModel != null)
                {
                    _companyProfileTabViewModel.PostalAddressUCViewModel.DataChanged += OnUserControlDataChanged;
                }

                if (_companyProfileTabViewModel.BillingPostalAddressUCViewModel != null)
                {
                    _companyProfileTabViewModel.BillingPostalAddressUCViewModel.DataChanged += OnUserControlDataChanged;
                }
            }

            if (_contactViewModel != null)
            {
                if (_contactViewModel.EmailAddressUCViewModel != null)
                {
                    _contactViewModel.EmailAddressUCViewModel.DataChanged += OnUserControlDataChanged;
                }

                if (_contactViewModel.PhoneNumberUCViewModel != null)
                {
                    _contactViewModel.PhoneNumberUCViewModel.DataChanged += OnUserControlDataChanged;
                }

                if (_contactViewModel.PostalAddressUCViewModel != null)
                {
                    _contactViewModel.PostalAddressUCViewModel.DataChanged += OnUserControlDataChanged;
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the save company profile command.
        /// </summary>
        public ICommand SaveCompanyProfileCommand
        {
            get { return _saveCompanyProfileCommand; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the lock object for this entity.
        /// </summary>
        /// <value>Lock object.</value>
        public EntityLock EntityLock
        {
            get { return _entityLock; }
            // A new lock is subscribed for LockResult changes and the title is recomputed at once.
            // Assigning the same instance does nothing.
            private set
            {
                if (value != _entityLock)
                {
                    _entityLock = value;

                    if (_entityLock != null)
                    {
                        _entityLock.PropertyChanged += OnEntityLockPropertyChanged;
                    }

                    OnEntityLockChanged();

                    OnPropertyChanged(() => EntityLock);
                }
            }
        }
        /// <summary>
        /// Gets the title of this view model. This affects the window title when shown as a dialog.
        /// </summary>
        public string Title
        {
            get { return _title; }
            private set { Set(ref _title, value, "Title"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is general info visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is general info visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsCompanyDetailsVisible
        {
            get { return _isCompanyDetailsVisible; }
            set { Set(ref _isCompanyDetailsVisible, value, "IsCompanyDetailsVisible"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is financials visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is financials visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsFinancialsTabVisible
        {
            // The financials tab needs both a full license and a customer type.
            get { return ManagementLicenseManager.Instance.IsFullyLicensed && IsCustomersView; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is attachments visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is attachments visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsAttachmentsVisible
        {
            get { return _isAttachmentsVisible; }
            set { Set(ref _isAttachmentsVisible, value, "IsAttachmentsVisible"); }
        }

        /// <summary>
        /// Gets or sets the index of the selected tab.
        /// </summary>
        /// <value>
        /// The index of the selected tab.
        /// </value>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { Set(ref _selectedTabIndex, value, "SelectedTabIndex"); }
        }

        /// <summary>
        /// Gets the company profile tab view model.
        /// </summary>
        public CompanyProfileTabViewModel CompanyProfileTabViewModel
        {
            get { return _companyProfileTabViewModel; }
        }

        /// <summary>
        /// Gets the financials view model.
        /// </summary>
        public FinancialsViewModel FinancialsViewModel
        {
            get { return _financialsViewModel; }
        }

        /// <summary>
        /// Gets the contact view model.
        /// </summary>
        public ContactViewModel ContactViewModel
        {
            get { return _contactViewModel; }
        }

        /// <summary>
        /// Gets the attachments view model.
        /// </summary>
        public AttachmentsViewModel AttachmentsViewModel
        {
            get { return _attachmentsViewModel; }
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is customers view.
        /// </summary>
        ///
        /// <value>
        /// <c>true</c> if this instance is customers view; otherwise, <c>false</c>.
        ///
        /// </value>
        private bool IsCustomersView
        {
            get
            {
                if (_companyProfile != null)
                {
                    // Only profiles carrying the customer type count as customers. A null profile
                    // is treated as not a customer.
                    return _companyProfile.Types.Any(type => type.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Customer);
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has changes.
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                return base.HasChanges;
            }
            set
            {
                base.HasChanges = value;
                // Save and cancel availability depends on HasChanges, so commands must requery
                // whenever it is set.
                _saveCompanyProfileCommand.RaiseCanExecuteChanged();
                _cancelCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Sets the <see cref="CompanyProfile" />.
        /// </summary>
        /// <param name="companyProfile">The <see cref="CompanyProfile"/> for this dialog box.</param>
        /// <param name="organization"></param>
        /// <param name="selectedContact"></param>
        public void Initialize(CompanyProfile companyProfile, IOrganization organization, Contact selectedContact)
        {
            // Edits go to a clone, so closing without saving leaves the caller's instance
            // untouched.
            _companyProfile = companyProfile.Clone() as CompanyProfile;

            Privilege companyProfilePrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.Customer, null);
            var IsCompanyAccessAllowed = companyProfilePrivilege.HasFlag(Privilege.Update);

            Privilege attachmentPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.SystemConfiguration_Attachment_Customer, null);
            Privilege attachmentTaskPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.SystemConfiguration_AttachmentTask_Customer, null);

            if(selectedContact != null)
            {
                _standardTitle = Resource.Customer_Contact_Edit;
                // Opening with a contact goes to the contacts tab and keeps company details
                // hidden.
                SelectedTabIndex = ContactTabIndex;
            }
            else
            {
                if(Mode == Mode.AddNew)
                {
                    _standardTitle = Resource.Company_Title_New;
                    // Single throws unless the list holds exactly one customer type item. A new
                    // profile always starts with the customer type.
                    var customerType = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyType, false).Single(ct => ct.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Customer);
                    _companyProfile.Types.Add(customerType);
                    SelectedTabIndex = CustomerTabIndex;
                }
                else
                {
                    _standardTitle = String.Format(Resource.Company_Title_Edit, _companyProfile.Name);

                    // When editing with no contact passed in, the first contact is preselected.
                    // With no contacts, selectedContact stays null.
                    if (_companyProfile.Contacts.Any())
                    {
                        selectedContact = _companyProfile.Contacts[0];
                    }
                }


                IsCompanyDetailsVisible = true;
            }

            IConfigurationBlock companyProfileConfigurationBlock = null;

            // Make a set of all relationships
            _assignedRelations = _inquiriesQuotesOrdersService.PopulateBlockRelations(_companyProfile, organization, Mode == Mode.AddNew, _syncManager, ref companyProfileConfigurationBlock);
            // First throws if no relation belongs to the returned configuration block. Later steps
            // assume this relation exists.
            _companyProfileBlockRelation = _assignedRelations.First(cpbr => cpbr.ConfigurationBlockId == companyProfileConfigurationBlock.Id);

            // show the attachments 
            IsAttachmentsVisible = (attachmentPrivilege.HasFlag(Privilege.Update) || attachmentTaskPrivilege.HasFlag(Privilege.Update)) && _companyProfileBlockRelation.IsActive &&
                                   !string.IsNullOrWhiteSpace(LormeNix.Fusion.Model.ApplicationModel.SystemSetting.CompanyAttachmentPath);

            // load the import pattern list
            _companyProfileTabViewModel.InitializeImportPatterns();

            // Take a soft lock out on the item, setting the current shell thread id as the owner of the lock
            EntityLock = LockHelper.LockEntity(_companyProfile.Id, _shellId.ToString(), _companyProfile.GetType(), 1, _companyProfile.Name);

            // Initialize the data
            _companyProfileTabViewModel.Initialize(_companyProfile, organization, _assignedRelations, IsCompanyAccessAllowed);
            // These handlers are removed in Cleanup. Initialize is expected once per instance.
            _companyProfileTabViewModel.PropertyChanged += CompanyProfileTabViewModel_PropertyChanged;

            // Initialize the financials view model
            _financialsViewModel.Initialize(_companyProfileBlockRelation, IsCompanyAccessAllowed, Mode == Mode.AddNew);

            // Initialize the contact view model
            _contactViewModel.Initialize(_companyProfile, _companyProfileBlockRelation.CompanyProfileBlockDetails, selectedContact, IsCompanyAccessAllowed);
            _contactViewModel.PropertyChanged += ContactViewModel_PropertyChanged;

            // Initialize the attachments view model
            _attachmentsViewModel.Initialize(_companyProfile, _companyProfileBlockRelation, IsCompanyAccessAllowed && attachmentTaskPrivilege.HasFlag(Privilege.Update));
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>
        /// The list of broken rules.
        /// </returns>
        public override IList<BrokenRule> Validate()
        {
            IList<BrokenRule> brokenRules = base.Validate();

            // At least one type is required. An add always starts with the customer type, so this
            // only fails if the user removes every type.
            if (!_companyProfile.Types.Any())
            {
                // Type must be selected
                brokenRules.Add(new BrokenRule("CompanyProfile_TypeRequired", null, null));
            }

            return brokenRules;
        }

        /// <summary>
        /// Allows to perform cleanup operations.
        /// </summary>
        public void Cleanup()
        {
            if (_companyProfileTabViewModel != null)
            {
                _companyProfileTabViewModel.PhoneNumberUCViewModel.RemovePropertyChangedEventHandler();
                _companyProfileTabViewModel.PhoneNumberUCViewModel.DataChanged -= OnUserControlDataChanged;

                _companyProfileTabViewModel.PostalAddressUCViewModel.RemovePropertyChangedEventHandler();
                _companyProfileTabViewModel.PostalAddressUCViewModel.DataChanged -= OnUserControlDataChanged;

                _companyProfileTabViewModel.BillingPostalAddressUCViewModel.RemovePropertyChangedEventHandler();
                _companyProfileTabViewModel.BillingPostalAddressUCViewModel.DataChanged -= OnUserControlDataChanged;

                _companyProfileTabViewModel.EmailAddressUCViewModel.RemovePropertyChangedEventHandler();
                _companyProfileTabViewModel.EmailAddressUCViewModel.DataChanged -= OnUserControlDataChanged;

                _companyProfileTabViewModel.PropertyChanged -= CompanyProfileTabViewModel_PropertyChanged;
            }

            if (_contactViewModel != null)
            {
                _contactViewModel.PhoneNumberUCViewModel.RemovePropertyChangedEventHandler();
                _contactViewModel.PhoneNumberUCViewModel.DataChanged -= OnUserControlDataChanged;
                _contactViewModel.PostalAddressUCViewModel.RemovePropertyChangedEventHandler();
                _contactViewModel.PostalAddressUCViewModel.DataChanged -= OnUserControlDataChanged;
                _contactViewModel.EmailAddressUCViewModel.RemovePropertyChangedEventHandler();
                _contactViewModel.EmailAddressUCViewModel.DataChanged -= OnUserControlDataChanged;

                _contactViewModel.PropertyChanged -= ContactViewModel_PropertyChanged;
                // Contact cleanup runs after its handlers here are detached.
                _contactViewModel.Cleanup();
            }
            // If a lock exists, then unlock it
            if (_entityLock != null)
            {
                // Handlers are detached before unlocking so the unlock cannot trigger a title
                // update or a refresh. Clearing the field makes a second Cleanup skip the unlock.
                _entityLock.PropertyChanged -= OnEntityLockPropertyChanged;
                LockHelper.UnlockEntity(_entityLock);
                _entityLock = null;
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        private void Cancel()
        {
            _isSaveCanceled = false;
            OnRequestClose(false);
        }

        /// <summary>
        /// Called when [entity lock property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of lock result affects the title and refresh. Other lock properties
            // are ignored.
            if (e.PropertyName == "LockResult")
            {
                OnEntityLockChanged();
            }
        }

        /// <summary>
        /// Gets the model for the view model.
        /// </summary>
        protected override object GetModel()
        {
            // The base class tracks the cloned profile, not the caller's instance.
            return _companyProfile;
        }

        /// <summary>
        /// Saves the data.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            var currentCompanyProfile = _companyProfile != null ? EntityCacheFactory.Instance.GetCache<CompanyProfile>().GetValue(_companyProfile.Id) : null;

            // Zero means the name matches the cached copy ignoring case, so the uniqueness check
            // is skipped. Renaming "Acme" to "ACME" is not checked. A new profile has no cached
            // copy and is always checked.
            int checkForDuplicateName = (currentCompanyProfile != null && string.Compare(_companyProfile.Name, currentCompanyProfile.Name, true) == 0) ? 0 : 1;

            // Reset on every save so a cancel from an earlier attempt does not stop PostSave and
            // OnRequestClose this time.
            _isSaveCanceled = false;
            if (checkForDuplicateName != 0 
                && !ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().IsNameUnique(_companyProfile))
            {
                // Choosing Cancel on the duplicate name warning returns a valid result with
                // nothing stored. The base save flow still treats it as a success, so PostSave and
                // OnRequestClose read _isSaveCanceled to keep the dialog open. Any other answer
                // carries on and saves the duplicate name.
                if(MessageBoxEx.ShowWarningMessage(FusionResource.CompanyProfile_NameExistsMessage, string.Empty) == MessageBoxEx.ResultValue.Cancel)
                {
                    _isSaveCanceled = true;
                    // break out of save
                    return ResultInfo.ValidResult;
                }
            }

            var companyEmails = EmailAddressBC.GetNonBlankEmailAddresses(_companyProfileTabViewModel.EmailAddressUCViewModel.EmailAddresses);
            var companyPostalAddresses = PostalAddressBC.GetNonBlankPostalAddresses(_companyProfileTabViewModel.PostalAddressUCViewModel.PostalAddresses);

            // Only when exactly one non-blank email is left is it made the default, and every
            // other entry, blank ones included, loses the flag. With zero or two or more, the
            // user's default choices stay as they are.
            if (companyEmails.Count == 1)
            {
                companyEmails.First().IsDefault = true;

                foreach (var emailAddress in _companyProfileTabViewModel.EmailAddressUCViewModel.EmailAddresses)
                {
                    if (emailAddress != companyEmails.First())
                        emailAddress.IsDefault = false;
                }
            }

            // Same rule as the emails: a single remaining non-blank postal address becomes the
            // default.
            if (companyPostalAddresses.Count == 1)
            {
                companyPostalAddresses.First().IsDefault = true;

                foreach (var postalAddress in _companyProfileTabViewModel.PostalAddressUCViewModel.PostalAddresses)
                {
                    if (postalAddress != companyPostalAddresses.First())
                        postalAddress.IsDefault = false;
                }
            }

            CompanyProfileBC.SetPhoneNumbers(_companyProfile, PhoneNumberBC.GetNonBlankPhoneNumbers(_companyProfileTabViewModel.PhoneNumberUCViewModel.PhoneNumbers));
            CompanyProfileBC.SetEmailAddresses(_companyProfile, companyEmails);
            CompanyProfileBC.SetPostalAddresses(_companyProfile, companyPostalAddresses);

            CompanyProfileBC.SetNotes(_companyProfile, _companyProfileTabViewModel.CompanyNotes);

            var billing = _companyProfileTabViewModel.BillingPostalAddressUCViewModel.PostalAddress;
            // The billing address is taken only when it has a non-blank description. Otherwise the
            // profile keeps whatever billing address it already had.
            if (billing != null &&
                !String.IsNullOrWhiteSpace(billing.Description))
            {
                _companyProfile.BillingPostalAddress = billing;
            }

            // Contact edits must be pushed into the profile before the update call below, or they
            // would not be part of this save.
            _contactViewModel.UpdateSource();

            return new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>().UpdateCompanyProfileChanges(_companyProfile, _assignedRelations, _companyProfileBlockRelation));
        }

        /// <summary>
        /// Raises an event that enables derived classes to handle cleanup after a successful save.
        /// </summary>
        /// <param name="resultInfo">
        /// The <see cref="ResultInfo"/> with contextual information regarding the save results.
        /// </param>
        protected override void PostSave(ResultInfo resultInfo)
        {
            if (_isSaveCanceled)
            {
                // Returns the user to the first tab (the default index zero) and focuses the
                // company name so it can be changed.
                SelectedTabIndex = CustomerTabIndex;
                _companyProfileTabViewModel.IsCompanyNameFocused = true;
            }
            else
            {
                if (!resultInfo.HasError)
                {
                    // Types may have changed in the save, and financials visibility depends on the
                    // customer type.
                    OnPropertyChanged(() => IsFinancialsTabVisible);
                    // Dedicate Search Grid updates
                    _eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Publish(new UpdateDedicateSearchEventArgs(this, this.CompanyProfileTabViewModel.CompanyProfile, Mode));
                    base.PostSave(resultInfo);
                }
            }
        }

        /// <summary>
        /// Raises an event that announces successful completion of this view model's task.
        /// </summary>
        /// <param name="e">
        /// The event data.
        /// </param>
        protected override void OnRequestClose(RequestCloseEventArgs e)
        {
            // When a save was cancelled at the duplicate name prompt, the close request is
            // swallowed, so the dialog stays open and no DataChangedEvent is published.
            if (!_isSaveCanceled)
            {
                base.OnRequestClose(e);
                _eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, _companyProfile, _shellId));
            }
        }

        /// <summary>
        /// Called when [entity lock changed].
        /// </summary>
        private void OnEntityLockChanged()
        {
            // The edit lock holder reloads the latest cached data before editing. Anyone else
            // keeps their data and sees who holds the lock.
            if (_entityLock.IsEditLock)
            {
                Refresh();
                Title = _standardTitle;
            }
            else
            {
                // The title is padded to 30 characters before the lock message. "New Company" (11
                // characters) gets 19 spaces.
                Title = _standardTitle.PadRight(30) + String.Format(FusionResource.SoftLocking_GenericLockMessage, FusionResource.CompanyProfile_DisplayName, EntityLock.LockInfo);
            }
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        private void Refresh()
        {
            var listOfExcludableEntityTypes = GetListOfExclusiveEntityTypes();

            EntityCache<CompanyProfile> EntityCache = EntityCacheFactory.Instance.GetCache<CompanyProfile>();

            // Load the latest company profile
            var companyProfile = EntityCache.GetValue(_companyProfile.Id);
            if (companyProfile != null)
            {
                // Configuration blocks and organizations are excluded from the refresh so the
                // copies held by this dialog are not overwritten.
                _syncManager.AdminRefreshEntityEx(companyProfile, excludeRefresh: listOfExcludableEntityTypes);

                // Clear out the already realized children so that they are not maintained from the cached item
                // and are possibly updated with earlier settings.  This results in them NOT reflecting changes
                // to the global list and showing the user selections unselected if they are not included in the 
                // global list. An example is the CompanyProfileType (Customer, Vendor, Prospective etc.)
                companyProfile.Types.Clear();
                ManyToManyRelationManagerBC.RealizeAssociateChildrenInEntity(companyProfile, companyProfile.Types);

                // Copy the base entity from the newly synced cache object to the current working object
                ManagerBCHelper.DeepCopy(companyProfile, _companyProfile, EntityCache);
            }

            var cpbd = EntityCacheFactory.Instance.GetCache<CompanyProfileBlockDetails>();
            var block = cpbd.GetValue(_companyProfileBlockRelation.CompanyProfileBlockDetails.Id);
            if (block != null)
            {
                _syncManager.AdminRefreshEntityEx(block, excludeRefresh: listOfExcludableEntityTypes);
                // Financial block details are refreshed in place for the same reason. The
                // financials view model then updates its derived text and states.
                ManagerBCHelper.DeepCopy(block, _companyProfileBlockRelation.CompanyProfileBlockDetails, cpbd);
            }

            _financialsViewModel.MatchPaymentTermText();
            _financialsViewModel.RefreshPurchaseOrderRequiredStates();
            _companyProfileTabViewModel.UpdateDefaults(_companyProfile);
        }

        /// <summary>
        /// Add to this List Entity Type for Soft Locking when an entity should never be overwritten.
        /// For example the ConfigurationBlock of the company profile.
        /// </summary>
        /// <returns></returns>
        private static Type[] GetListOfExclusiveEntityTypes()
        {
            List<Type> listOfExcludableEntityTypes = new List<Type>();
            // These types are left out of refreshes so the configuration block and organization
            // held by this dialog are never replaced.
            listOfExcludableEntityTypes.Add(typeof(LormeNix.Common.IConfigurationBlock));
            listOfExcludableEntityTypes.Add(typeof(LormeNix.Common.IOrganization));

            return listOfExcludableEntityTypes.ToArray();
        }


        /// <summary>
        /// Handles the DataChanged event of the UserControlViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnUserControlDataChanged(Object sender, EventArgs args)
        {
            // Any edit in an email, phone or address control marks the dialog dirty and re-enables
            // save.
            HasChanges = true;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the CompanyProfileTabViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        void CompanyProfileTabViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Bill-to company changes do not come through DataChanged, so they are watched here to
            // mark the dialog dirty.
            if (e.PropertyName == "BillToCompany")
            {
                HasChanges = true;
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the ContactViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ContactViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to the contacts view mark the dialog dirty.
            if (e.PropertyName == "ContactsView")
            {
                HasChanges = true;
            }
        }

        #endregion
    }
}
