/*
 * View model behind a company profile tab. Initialize receives the profile, organization, block
 * relations and modify permission. It builds the company type wrappers, finds the main contact and
 * sets up the email, phone, postal and billing-address child view models, then the note type lists
 * and notes. View commands call private handlers. Customer search and billing-company removal both
 * go through PopulateCustomerData, which rebuilds the billing address view model. Most properties
 * read state set in Initialize, so it must run first. InitializeImportPatterns must run before
 * UpdateDefaults, which reads ImportPatterns.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Prism;
using Prism.Commands;
using Prism.Events;

using LormeNix.Foundation.UI;
using LormeNix.Common.UI;
using LormeNix.Common.UI.UserControls;
using LormeNix.Common.UI.UserControls.EmailAddresses;
using LormeNix.Common.UI.UserControls.PhoneNumbers;
using LormeNix.Common.UI.UserControls.PostalAddresses;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;

using LormeNix.Common;
using LormeNix.Fusion.Model;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;

using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
	public sealed class CompanyProfileTabViewModel : EmptyViewModel
	{
		#region Fields

		/// <summary>
		/// Exposed as SelectedCompanyTypes; CompleteSelection walks this collection to flip every
		/// entry other than the one just toggled.
		/// </summary>
		private readonly ObservableCollection<CompanyType> _selectedCompanyTypes = new ObservableCollection<CompanyType>();
		private readonly InquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
		private readonly CommonFunctionService _commonFunctionService;
		private readonly DedicatedSearchService _dedicatedSearchService;
		private readonly EmailAddressUCViewModel _emailAddressUCViewModel;
		private readonly PostalAddressUCViewModel _postalAddressUCViewModel;
		/// <summary>
		/// A second postal address view model that lists the bill-to company's addresses, kept
		/// apart from the profile's own addresses in _postalAddressUCViewModel.
		/// </summary>
		private readonly PostalAddressUCViewModel _billingPostalAddressUCViewModel;
		private readonly PhoneNumberUCViewModel _phoneNumberUCViewModel;
		private readonly DelegateCommand _changedMainContactCommand;
		private readonly DelegateCommand _searchCustomerCommand;
		private readonly DelegateCommand _removeBillingCompanyCommand;
		private readonly DelegateCommand<CompanyType> _selectCompanyTypeCommand;
		private readonly DelegateCommand _setCompanyIdCommand;
		private readonly DelegateCommand<string> _openWebsiteCommand;
		private ListCollectionView _billingCompaniesView;
		private ListCollectionView _assignedRelations;
		private readonly DelegateCommand _refreshCompanyTypesCommand;
		/// <summary>
		/// Set in Initialize and used for main contact lookups and as the scope of the customer
		/// search.
		/// </summary>
		private IOrganization _organization;
		private CompanyProfile _companyProfile;
		private Contact _mainContact;
		private bool _isCompanyNameFocused;
		private bool _hasModifyPermission;
		private ObservableCollection<MgmtScheme> _importPatterns;
		private ObservableCollection<CompanyType> _companyTypes;
		private ObservableCollection<ApplicationSelectionListItem> _noteTypes;
		private ObservableCollection<ApplicationSelectionListItem> _orderNoteTypes;
		private ObservableCollection<ApplicationSelectionListItem> _structureNoteTypes;
		#endregion

		#region Constructors

		public CompanyProfileTabViewModel(InquiriesQuotesOrdersService inquiriesQuotesOrdersService,
										EmailAddressUCViewModel emailAddressUCViewModel,
										PhoneNumberUCViewModel phoneNumberUCViewModel,
										PostalAddressUCViewModel postalAddressUCViewModel,
										PostalAddressUCViewModel billingPostalAddressUCViewModel,
										IEventAggregator eventAggregator,
										CommonFunctionService commonFunctionService,
										DedicatedSearchService dedicatedSearchService)
		{
			_commonFunctionService = commonFunctionService;
			_inquiriesQuotesOrdersService = inquiriesQuotesOrdersService;
			_dedicatedSearchService = dedicatedSearchService;
			
			_changedMainContactCommand = new DelegateCommand(ChangedMainContact);
			_removeBillingCompanyCommand = new DelegateCommand(RemoveBillingCompany);
			// The search hands HandleSearchCustomer to the service as its callback, so results
			// come back through that method rather than as a return value.
			_searchCustomerCommand = new DelegateCommand(() =>
			{
				_dedicatedSearchService.SearchCustomers(_organization, HandleSearchCustomer);
			});

			_refreshCompanyTypesCommand = new DelegateCommand(RefreshCompanyTypes);
			_selectCompanyTypeCommand = new DelegateCommand<CompanyType>(CompleteSelection);
			_setCompanyIdCommand = new DelegateCommand(SetCompanyId);
			// Bound straight to the service method; the view supplies the string parameter.
			_openWebsiteCommand = new DelegateCommand<string>(commonFunctionService.OpenWebsite);

			_emailAddressUCViewModel = emailAddressUCViewModel;
			_phoneNumberUCViewModel = phoneNumberUCViewModel;
			_postalAddressUCViewModel = postalAddressUCViewModel;
			_billingPostalAddressUCViewModel = billingPostalAddressUCViewModel;			
		}

		#endregion

		#region Properties

		public EnhancedObservableCollection<CompanyProfileNote> CompanyNotes { get; } = new EnhancedObservableCollection<CompanyProfileNote>();

		public bool IsCompanyNameFocused
		{
			get { return _isCompanyNameFocused; }
			set { Set(ref _isCompanyNameFocused, value); }
		}

		public bool HasModifyPermission
		{
			get { return _hasModifyPermission; }
			set { Set(ref _hasModifyPermission, value); }
		}

		/// <summary>
		/// True when any of the profile's types is Customer. It reads CompanyProfile directly, so
		/// it throws before Initialize has set a profile, and no change notification is raised for
		/// it.
		/// </summary>
		public bool IsCustomersView
		{
			get { return CompanyProfile.Types.Any(type => type.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Customer); }
		}

		public CompanyProfile CompanyProfile
		{
			get { return _companyProfile; }
			set { SetObject(ref _companyProfile, value); }
		}
		public Contact MainContact
		{
			get { return _mainContact; }
			set { SetObject(ref _mainContact, value); }
		}

		/// <summary>
		/// Null until Initialize fills it; there is no setter, so replacing the collection raises
		/// no change notification.
		/// </summary>
		public ObservableCollection<CompanyType> CompanyTypes
		{
			get { return _companyTypes; }
		}
		
		public ObservableCollection<ApplicationSelectionListItem> NoteTypes
		{
			get { return _noteTypes; }
			private set { SetObject(ref _noteTypes, value); }
		}

		public ObservableCollection<ApplicationSelectionListItem> OrderNoteTypes
		{
			get { return _orderNoteTypes; }
			private set { SetObject(ref _orderNoteTypes, value); }
		}

		public ObservableCollection<ApplicationSelectionListItem> StructureNoteTypes
		{
			get { return _structureNoteTypes; }
			private set { SetObject(ref _structureNoteTypes, value); }
		}
		
		public ListCollectionView BillingCompaniesView
		{
			get { return _billingCompaniesView; }
			set { SetObject(ref _billingCompaniesView, value); }
		}

		public EmailAddressUCViewModel EmailAddressUCViewModel
		{
			get { return _emailAddressUCViewModel; }
		}

		public PostalAddressUCViewModel PostalAddressUCViewModel
		{
			get { return _postalAddressUCViewModel; }
		}

		public PostalAddressUCViewModel BillingPostalAddressUCViewModel
		{
			get { return _billingPostalAddressUCViewModel; }
		}

		public PhoneNumberUCViewModel PhoneNumberUCViewModel
		{
			get { return _phoneNumberUCViewModel; }
		}

		public ListCollectionView AssignedRelations
		{
			get { return _assignedRelations; }
			set { SetObject(ref _assignedRelations, value);	}
		}

		public ObservableCollection<MgmtScheme> ImportPatterns
		{
			get { return _importPatterns; }
			private set { SetObject(ref _importPatterns, value); }
		}

		public System.Windows.Input.ICommand ChangedMainContactCommand
		{
			get { return _changedMainContactCommand; }
		}

		public System.Windows.Input.ICommand SearchCustomerCommand
		{
			get { return _searchCustomerCommand; }
		}

		public System.Windows.Input.ICommand RemoveBillingCompanyCommand
		{
			get { return _removeBillingCompanyCommand; }
		}
		public System.Windows.Input.ICommand SelectCompanyTypeCommand
		{
			get { return _selectCompanyTypeCommand; }
		}
		
		/// <summary>
		/// The getter is true when every wrapper is selected, which includes an empty list. The
		/// setter pushes one value to every wrapper. Changes made to a single wrapper do not raise
		/// this property; RefreshCompanyTypesCommand does that.
		/// </summary>
		public bool AllCompanyTypesAreSelected
		{
			get
			{
				return _companyTypes.All(type => type.IsSelected);
			}
			set
			{
				foreach (var type in _companyTypes)
				{
					type.IsSelected = value;
				}

				OnPropertyChanged(() => AllCompanyTypesAreSelected);
			}
		}

		public System.Windows.Input.ICommand RefreshCompanyTypesCommand
		{
			get { return _refreshCompanyTypesCommand; }
		}
		public System.Windows.Input.ICommand SetCompanyIdCommand
		{
			get { return _setCompanyIdCommand; }
		}
		public ObservableCollection<CompanyType> SelectedCompanyTypes
		{
			get { return _selectedCompanyTypes; }
		}

		public System.Windows.Input.ICommand OpenWebsiteCommand
		{
			get { return _openWebsiteCommand; }
		}

		#endregion


		/// <summary>
		/// Only companyProfile is checked for null. The child view models must be initialized
		/// before InitializeBillingAddress and InitializeNoteCollection run, because those read
		/// CompanyProfile and HasModifyPermission set here.
		/// </summary>
		public void Initialize(CompanyProfile companyProfile, IOrganization organization, List<CompanyProfileBlockRelation> assignedBlockRelations, bool hasModifyPermission)
		{
			if (null == companyProfile)
			{
				throw new ArgumentNullException("companyProfile");
			}

			CompanyProfile = companyProfile;
			_organization = organization;

			AssignedRelations = new ListCollectionView(assignedBlockRelations);
			HasModifyPermission = hasModifyPermission;

			// One CompanyType wrapper per type returned by the service, each bound to this profile
			// so it can report and change its own selection.
			_companyTypes = new ObservableCollection<CompanyType>(
				_inquiriesQuotesOrdersService.GetCompanyProfileTypes().Select(
					type => new CompanyType(CompanyProfile, type)));

			// The first contact that the manager reports as main for this profile and organization
			// wins. If none matches, MainContact keeps its earlier value, which is null on the
			// first call.
			foreach (Contact contact in CompanyProfile.Contacts)
			{
				if (CompanyProfileBlockDetailsManagerBC.IsMainContact(CompanyProfile, _organization, contact))
				{
					MainContact = contact;
					break;
				}
			}

			var emailAddressTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.EmailAddress, false);
			// The email view model takes the type list as a non-generic IList and also receives
			// this view model.
			EmailAddressUCViewModel.Initialize((System.Collections.IList) emailAddressTypes, CompanyProfile.EmailAddresses, CompanyProfile,
											   this);
			EmailAddressUCViewModel.HasModifyPermission = HasModifyPermission;

			var phoneNumberTypes =
				ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
					ApplicationSelectionListCategoryType.PhoneNumber, false);
			// Unlike the email and postal view models, the phone view model also gets the
			// application's country list.
			PhoneNumberUCViewModel.Initialize(phoneNumberTypes, CompanyProfile.PhoneNumbers, CompanyProfile, ApplicationModel.Countries);
			PhoneNumberUCViewModel.HasModifyPermission = HasModifyPermission;

			var postalAddressTypes =
				ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
					ApplicationSelectionListCategoryType.PostalAddress, false);
			PostalAddressUCViewModel.Initialize(postalAddressTypes, CompanyProfile.PostalAddresses, CompanyProfile);
			PostalAddressUCViewModel.HasModifyPermission = HasModifyPermission;

			InitializeBillingAddress();
			
			InitializeNoteCollection();
		}

		/// <summary>
		/// Builds parallel lists from the bill-to company's postal addresses, skipping null entries
		/// and those with a blank Description. Each kept address adds its AddressType at the same
		/// index, and repeated types are kept. With no bill-to company, both lists stay empty and
		/// null is passed as the owner. The profile's BillingPostalAddress is selected only when it
		/// has a non-blank Description; otherwise this method leaves the child's selection as it
		/// was.
		/// </summary>
		private void InitializeBillingAddress()
		{
			System.Collections.IList postalAddressTypes = new List<ApplicationSelectionListItem>();
			IList<PostalAddress> addresses = new List<PostalAddress>();
			if (null != CompanyProfile.BillToCompany)
			{
                foreach (PostalAddress address in CompanyProfile.BillToCompany.PostalAddresses)
				{
					if ((null != address) && (!string.IsNullOrWhiteSpace(address.Description)))
					{
						postalAddressTypes.Add(address.AddressType);
						addresses.Add(address);
					}
				}
			}

            BillingPostalAddressUCViewModel.Initialize(postalAddressTypes, addresses, CompanyProfile.BillToCompany);
			// Billing addresses are shown from the bill-to company and are not opened from here,
			// so that command is switched off.
			BillingPostalAddressUCViewModel.IsShowPostalAddressCommandEnabled = false;
			BillingPostalAddressUCViewModel.HasModifyPermission = HasModifyPermission;
			PostalAddress postalAddress = CompanyProfile.BillingPostalAddress;
			if ((null != postalAddress) && (!string.IsNullOrWhiteSpace(postalAddress.Description)))
			{
				BillingPostalAddressUCViewModel.PostalAddress = postalAddress;
				BillingPostalAddressUCViewModel.PostalType = postalAddress.AddressType;
			}			
		}

		/// <summary>
		/// Keeps only active import-pattern schemes, sorted by name, then inserts a scheme with
		/// Guid.Empty as its id at index 0. For example, active schemes B and A become [Guid.Empty
		/// entry, A, B].
		/// </summary>
		internal void InitializeImportPatterns()
		{
			ImportPatterns =
				new ObservableCollection<MgmtScheme>(
					ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().GetAllSchemesByType(SchemeType.ImportPattern).Where(
						scheme => scheme.IsActive)
						.OrderBy(scheme => scheme.Name));
			ImportPatterns.Insert(0, new MgmtScheme(Guid.Empty));
		}

		/// <summary>
		/// NoteTypes has no leading entry. OrderNoteTypes copies it and prepends an item with
		/// Guid.Empty ids, empty text and order -1. StructureNoteTypes comes from a different
		/// category, excludes a different type and gets the same leading item. Each list is sorted
		/// by ItemOrder before the insert, so the extra item always sits first.
		/// </summary>
		private void InitializeNoteTypes()
		{
			NoteTypes =
				new ObservableCollection<ApplicationSelectionListItem>(
					ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
						ApplicationSelectionListCategoryType.CompanyProfileNoteType, false)
					.Where(nt => nt.ApplicationSelectionListItemType != ApplicationSelectionListItemType.NoteTypeTransportShopComments)
					.OrderBy(nt => nt.ItemOrder));

			OrderNoteTypes = new ObservableCollection<ApplicationSelectionListItem>(NoteTypes.ToList());
			OrderNoteTypes.Insert(0, new ApplicationSelectionListItem(Guid.Empty, string.Empty, -1, Guid.Empty));

			StructureNoteTypes =
				new ObservableCollection<ApplicationSelectionListItem>(
					ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
						ApplicationSelectionListCategoryType.NoteType, false)
					.Where(nt => nt.ApplicationSelectionListItemType != ApplicationSelectionListItemType.NoteTypeBuildingDeliveryInstructions)
					.OrderBy(nt => nt.ItemOrder));

			StructureNoteTypes.Insert(0, new ApplicationSelectionListItem(Guid.Empty, string.Empty, -1, Guid.Empty));
		}

		private void InitializeNoteCollection()
		{
			InitializeNoteTypes();

			var notes = CompanyProfile.GetNotes();

			// Adds one CompanyProfileNote for each note type the profile has no note for. For
			// example, with types ordered 1, 2 and 3 and an existing note for type 2, notes are
			// added for types 1 and 3.
			foreach (ApplicationSelectionListItem noteType in NoteTypes.Where(x => !notes.Any(y => y.NoteTypeId == x.Id)))
			{
				var newNote = new CompanyProfileNote(CompanyProfile.Id, null, noteType.Id, false);
				newNote.NoteType = noteType;
				notes.Add(newNote);
			}

			// The sort reads NoteType.ItemOrder, so every note returned by GetNotes must already
			// have NoteType set. AddRange appends to CompanyNotes and does not clear it first.
			CompanyNotes.AddRange(notes.OrderBy(x => x.NoteType.ItemOrder));
		}
    
 		/// <summary>
 		/// Clears the default import pattern when its id matches nothing in ImportPatterns, for
 		/// example a scheme dropped because it is inactive. ImportPatterns must already be loaded,
 		/// or this throws.
 		/// </summary>
 		internal void UpdateDefaults(CompanyProfile companyProfile)
		{
            if (companyProfile.DefaultImportPatternId.HasValue && !ImportPatterns.Any(scheme => scheme.Id == companyProfile.DefaultImportPatternId)) 
			{
				companyProfile.DefaultImportPatternId = null;
			}
		}
		/// <summary>
		/// A null or empty result changes nothing. When several profiles come back, only the first
		/// is used.
		/// </summary>
		internal void HandleSearchCustomer(List<CompanyProfile> companyProfiles)
        {
			if ((null == companyProfiles) || (!companyProfiles.Any()))
			{
				return;	
			}

			PopulateCustomerData(companyProfiles[0]);
        }
        
        /// <summary>
        /// Setting the bill-to company, then clearing BillingPostalAddress before rebuilding means
        /// the billing view model lists the new company's addresses and skips the selection step. A
        /// null argument leaves both lists empty. The change notification uses the name
        /// BillToCompany.
        /// </summary>
        private void PopulateCustomerData(CompanyProfile selectedCompanyProfile)
        {
        	CompanyProfile.BillToCompany = selectedCompanyProfile;
        	CompanyProfile.BillingPostalAddress = null;
        	InitializeBillingAddress();

            OnPropertyChanged("BillToCompany");
        }

		/// <summary>
		/// Writes the selection back only when a contact is chosen; clearing the selection does not
		/// unset the stored main contact.
		/// </summary>
		private void ChangedMainContact()
		{
			if (null != MainContact)
			{
				CompanyProfileBlockDetailsManagerBC.SetMainContact(CompanyProfile, _organization, MainContact);
			}
		}

		private void RemoveBillingCompany()
		{
			PopulateCustomerData(null);
		}

		/// <summary>
		/// Every entry in SelectedCompanyTypes other than the toggled one is set to the opposite of
		/// its new state. For example, checking one type unchecks all the others, and unchecking it
		/// checks them. A null parameter is ignored.
		/// </summary>
		private void CompleteSelection(CompanyType primarySelection)
		{
			if (primarySelection != null)
			{
				foreach (var currentType in SelectedCompanyTypes)
				{
					if (currentType != primarySelection)
					{
						currentType.IsSelected = !primarySelection.IsSelected;
					}
				}
			}
		}

		private void RefreshCompanyTypes()
		{
			OnPropertyChanged(() => AllCompanyTypesAreSelected);
		}
		
		/// <summary>
		/// A new id is generated only when CompanyId is blank and Name is not, so an existing id is
		/// never overwritten here.
		/// </summary>
		private void SetCompanyId()
		{
			if (string.IsNullOrWhiteSpace(CompanyProfile.CompanyId) && !string.IsNullOrWhiteSpace(CompanyProfile.Name))
			{
				ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().GenerateNewCompanyId(CompanyProfile);
			}
		}
	}
}
