/*
 * Edits the contacts of one company profile: it keeps a ListCollectionView over the profile's
 * Contacts, exposes the selected Contact's fields and flags for binding, and feeds that contact's
 * phone, email and postal data to three child view models. Initialize must run before the commands
 * are used, because it builds the view, picks the current contact and loads the child view models
 * through InitializeData. A selection change runs ContactListSelectionChanging and then
 * ContactListSelectionChanged, which share _newContactWithErrors and _invalidDuringChanging so the
 * list can be pulled back to a contact with a blank first name or alias. UpdateSource copies the
 * non-blank child entries back into the contact when the selection moves or when a child raises
 * DataChanged. Cleanup removes the DataChanged handlers that the constructor attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using Prism.Commands;
using LormeNix.Common.UI.UserControls.EmailAddresses;
using LormeNix.Common.UI.UserControls.PostalAddresses;
using LormeNix.Common.UI.UserControls.PhoneNumbers;
using LormeNix.Foundation.Validation;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    /// <summary>
    /// Handles the binding logic for the contacts view on the CompanyProfileDialog.
    /// </summary>
    public sealed class ContactViewModel : ValidatableViewModel, ICleanupable
    {
        #region Private Fields

        private bool _isEditable;
        private bool _hasModifyPermission;
        /// <summary>
        /// Set by any key-up in the alias box and cleared when a new contact is created; once it is
        /// true, name edits stop regenerating the alias.
        /// </summary>
        private bool _isAliasInputted;
        private bool _isNameTextBoxFocused;
        private CompanyProfile _companyProfile;
        private Contact _contact;
        /// <summary>
        /// Contact with a blank first name or alias, captured before a selection change so that the
        /// change can be undone by moving back to it.
        /// </summary>
        private Contact _newContactWithErrors;
        /// <summary>
        /// One-shot flag set during a blocked selection change; CanAddContact clears it the first
        /// time it reads it and then returns true even though validation fails.
        /// </summary>
        private bool _invalidDuringChanging;
        private CompanyProfileBlockDetails _companyProfileBlockDetails;
        private ListCollectionView _contactsView;
        /// <summary>
        /// Cached person titles, filled on first read of PersonTitlesView.
        /// </summary>
        private IReadOnlyList<ApplicationSelectionListItem> _personTitles;

        private readonly UserManagementService _userManagementService;

        private readonly DelegateCommand _newCommand;
        private readonly DelegateCommand<object> _deleteCommand;
        private readonly DelegateCommand<Contact> _contactListSelectionChangedCommand;
        private readonly DelegateCommand _contactListSelectionChangingCommand;
        private readonly DelegateCommand _aliasKeyUpCommand;
        private readonly DelegateCommand _firstNameKeyUpCommand;
        private readonly EmailAddressUCViewModel _emailAddressUCViewModel;
        private readonly PostalAddressUCViewModel _postalAddressUCViewModel;
        private readonly PhoneNumberUCViewModel _phoneNumberUCViewModel;

        #endregion
        #region Public Properties
        public string FirstName
        {
            // Returns an empty string when no contact is selected, so bindings have a value before
            // a contact exists.
            get => Contact == null ? string.Empty : Contact.FirstName;
            set
            {
                // Ignored when no contact is selected or the value is unchanged; otherwise it
                // stores, notifies and passes the old and new value to the alias check, e.g.
                // "Anna" to "anne" keeps 'A' and does nothing, but "Anna" to "Bob" can regenerate
                // the alias.
                if (Contact != null && Contact.FirstName != value)
                {
                    var previousName = Contact.FirstName;
                    Contact.FirstName = value;
                    OnPropertyChanged(() => FirstName);
                    GenerateAliasIfFirstLetterChanged(previousName, Contact.FirstName);
                }
            }
        }

        public string MiddleName
        {
            get => Contact == null ? string.Empty : Contact.MiddleName;
            set
            {
                // Same rule as FirstName: a change in the middle name's first letter can also
                // regenerate the alias in add mode.
                if (Contact != null && Contact.MiddleName != value)
                {
                    var previousName = Contact.MiddleName;
                    Contact.MiddleName = value;
                    OnPropertyChanged(() => MiddleName);
                    GenerateAliasIfFirstLetterChanged(previousName, Contact.MiddleName);
                }
            }
        }

        public string LastName
        {
            get => Contact == null ? string.Empty : Contact.LastName;
            set
            {
                // Same rule as FirstName, applied to the last name.
                if (Contact != null && Contact.LastName != value)
                {
                    var previousName = Contact.LastName;
                    Contact.LastName = value;
                    OnPropertyChanged(() => LastName);
                    GenerateAliasIfFirstLetterChanged(previousName, Contact.LastName);
                }
            }
        }

        public bool IsNameTextBoxFocused
        {
            get { return _isNameTextBoxFocused; }
            set { Set(ref _isNameTextBoxFocused, value, "IsNameTextBoxFocused"); }
        }

        public IReadOnlyList<ApplicationSelectionListItem> PersonTitlesView
        {
            get
            {
                // Loaded on first access and reused for the life of this view model.
                if (_personTitles == null)
                {
                    _personTitles = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonTitle, false);
                }

                return _personTitles;
            }
        }

        public CompanyProfile CompanyProfile
        {
            get { return _companyProfile; }
            set { Set(ref _companyProfile, value, "CompanyProfile"); }
        }

        public Contact Contact
        {
            get { return _contact; }
            set { Set(ref _contact, value, "Contact"); }
        }

        public bool IsActive
        {
            get
            {
                // Reports true when no contact is selected.
                return Contact == null || Contact.IsActive;
            }
            set
            {
                // The setter assumes a contact is selected. Deactivating the main contact clears
                // the main-contact setting, and reactivating does not restore it.
                Contact.IsActive = value;
                if (IsMainContact && !Contact.IsActive)
                {
                    IsMainContact = false;
                }
                OnPropertyChanged(() => IsActive);
            }
        }

        public CompanyProfileBlockDetails CompanyProfileBlockDetails
        {
            get { return _companyProfileBlockDetails; }
        }

        public ListCollectionView ContactsView
        {
            get { return _contactsView; }
            set { Set(ref _contactsView, value, "ContactsView"); }
        }

        public bool IsEditable
        {
            get { return _isEditable; }
            set { Set(ref _isEditable, value, "IsEditable"); }
        }

        public bool HasModifyPermission
        {
            get { return _hasModifyPermission; }
            set
            {
                // Both command CanExecute methods read _hasModifyPermission, so they are
                // re-queried after it changes.
                Set(ref _hasModifyPermission, value, "HasModifyPermission");
                _newCommand.RaiseCanExecuteChanged();
                _deleteCommand.RaiseCanExecuteChanged();
            }
        }

        public EmailAddressUCViewModel EmailAddressUCViewModel
        {
            get { return _emailAddressUCViewModel; }
        }

        public PostalAddressUCViewModel PostalAddressUCViewModel
        {
            get { return _postalAddressUCViewModel; }
        }

        public PhoneNumberUCViewModel PhoneNumberUCViewModel
        {
            get { return _phoneNumberUCViewModel; }
        }

        public bool IsMainContact
        {
            get {
                // Main-contact status is kept on the block details rather than on the contact, and
                // the manager compares the two.
                return CompanyProfileBlockDetailsManagerBC.IsMainContact(_companyProfileBlockDetails, Contact);
            }

            set
            {
                if (value)
                {
                    CompanyProfileBlockDetailsManagerBC.SetMainContact(_companyProfileBlockDetails, Contact);
                }
                else
                {
                    // Clearing the flag sets the block's main contact to null, not only for this
                    // contact.
                    CompanyProfileBlockDetailsManagerBC.SetMainContact(_companyProfileBlockDetails, null);
                }
                OnPropertyChanged(() => IsMainContact);
                // Refreshes the list so rows showing main-contact status update; this needs the
                // view that Initialize builds.
                _contactsView.Refresh();
            }
        }

        public ICommand NewContactCommand
        {
            get { return _newCommand; }
        }

        public ICommand DeleteContactCommand
        {
            get { return _deleteCommand; }
        }

        public ICommand ContactListSelectionChangedCommand
        {
            get { return _contactListSelectionChangedCommand; }
        }

        public ICommand ContactListSelectionChangingCommand
        {
            get { return _contactListSelectionChangingCommand; }
        }

        public ICommand AliasKeyUpCommand
        {
            get { return _aliasKeyUpCommand; }
        }

        public ICommand FirstNameKeyUpCommand
        {
            get { return _firstNameKeyUpCommand; }
        }

        #endregion

        #region Constructor

        public ContactViewModel(
            UserManagementService userManagementService,
            EmailAddressUCViewModel emailAddressUCViewModel,
            PhoneNumberUCViewModel phoneNumberUCViewModel,
            PostalAddressUCViewModel postalAddressUCViewModel)
        {
            _userManagementService = userManagementService;
            _emailAddressUCViewModel = emailAddressUCViewModel;
            _phoneNumberUCViewModel = phoneNumberUCViewModel;
            _postalAddressUCViewModel = postalAddressUCViewModel;
        
            // init commands
            _newCommand = new DelegateCommand(NewContact, CanAddContact);
            _deleteCommand = new DelegateCommand<object>(DeleteContact, CanDeleteContact);
            _contactListSelectionChangedCommand = new DelegateCommand<Contact>(ContactListSelectionChanged);
            _contactListSelectionChangingCommand = new DelegateCommand(ContactListSelectionChanging);
            _aliasKeyUpCommand = new DelegateCommand(AliasKeyUp);
            _firstNameKeyUpCommand = new DelegateCommand(FirstNameKeyUp);

            // Any edit inside a child control writes back to the contact and refreshes the list;
            // Cleanup removes these handlers.
            _phoneNumberUCViewModel.DataChanged += OnUserControlDataChanged;
            _emailAddressUCViewModel.DataChanged += OnUserControlDataChanged;
            _postalAddressUCViewModel.DataChanged += OnUserControlDataChanged;
    }

        #endregion

        #region ICleanupable Members

        public void Cleanup()
        {
            // Detaches the handlers attached in the constructor so the child view models no longer
            // call into this instance.
            _phoneNumberUCViewModel.DataChanged -= OnUserControlDataChanged;
            _emailAddressUCViewModel.DataChanged -= OnUserControlDataChanged;
            _postalAddressUCViewModel.DataChanged -= OnUserControlDataChanged;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize the contact view model
        /// </summary>
        public void Initialize(CompanyProfile companyProfile, CompanyProfileBlockDetails companyProfileBlockDetails, Contact selectedContact, bool hasModifyPermission)
        {
            CompanyProfile = companyProfile;
            _companyProfileBlockDetails = companyProfileBlockDetails;
            // Goes through the property so both commands re-query CanExecute.
            HasModifyPermission = hasModifyPermission;

            if (CompanyProfile != null)
            {
                // The editor block is only enabled when the profile already has at least one
                // contact.
                IsEditable = CompanyProfile.Contacts.Count > 0;
                // The view wraps the profile's Contacts list directly, so the profile's list and
                // the view hold the same items.
                _contactsView = new ListCollectionView(CompanyProfile.Contacts);
                if (selectedContact != null)
                {
                    // Matched by Id rather than by reference; if nothing matches, the view keeps
                    // its default current item, the first contact or none when the list is empty.
                    foreach (var contact in CompanyProfile.Contacts)
                    {
                        if (contact.Id == selectedContact.Id)
                        {
                            _contactsView.MoveCurrentTo(contact);
                            break;
                        }
                    }
                }

                // Null when the profile has no contacts, in which case InitializeData only resets
                // the phone control.
                Contact = _contactsView.CurrentItem as Contact;
                InitializeData(Contact);
                _newCommand.RaiseCanExecuteChanged();
            }
        }

        public void InitializeData(Contact contact)
        {
            // Phone number types are reloaded on every call.
            var allPhoneNumberTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PhoneNumberType, false);

            // Without a contact, the phone control is given a new blank contact so it shows an
            // empty list; the email and postal controls keep their previous data because of the
            // early return below.
            if (contact == null)
            {
                var dummyContact = new Contact();
                PhoneNumberUCViewModel.Initialize(allPhoneNumberTypes, dummyContact.PhoneNumbers, dummyContact, ApplicationModel.Countries);
            }
            else
            {
                // Reads the Contact property, not the parameter; every caller in this class passes
                // Contact itself.
                PhoneNumberUCViewModel.Initialize(allPhoneNumberTypes, Contact.PhoneNumbers, Contact, ApplicationModel.Countries);
            }
            PhoneNumberUCViewModel.HasModifyPermission = HasModifyPermission;

            if (contact == null) return;

            var allEmailAddressTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.EmailAddressType, false);
            EmailAddressUCViewModel.Initialize(allEmailAddressTypes, Contact.EmailAddresses, Contact, this);
            EmailAddressUCViewModel.HasModifyPermission = HasModifyPermission;

            var allPostalAddressTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PostalAddressType, false);
            PostalAddressUCViewModel.Initialize(allPostalAddressTypes, Contact.PostalAddresses, Contact);
            PostalAddressUCViewModel.HasModifyPermission = HasModifyPermission;

            // notify UI to change the display
            OnPropertyChanged("IsActive");
            // These getters depend on the newly selected contact, so the bound controls must
            // re-read them.
            OnPropertyChanged("IsMainContact");
            OnPropertyChanged("CompanyProfileBlockDetails");
        }

        /// <summary>
        /// Update business entity with user input
        /// </summary>
        public void UpdateSource()
        {
            // Nothing is written back when no contact is selected.
            if (Contact == null) return;

            // Blank rows in the child controls are filtered out, so only filled entries are stored
            // on the contact.
            ContactBC.SetPhoneNumbers(Contact, PhoneNumberBC.GetNonBlankPhoneNumbers(PhoneNumberUCViewModel.PhoneNumbers));
            ContactBC.SetEmailAddresses(Contact, EmailAddressBC.GetNonBlankEmailAddresses(EmailAddressUCViewModel.EmailAddresses));
            ContactBC.SetPostalAddresses(Contact, PostalAddressBC.GetNonBlankPostalAddresses(PostalAddressUCViewModel.PostalAddresses));
        }

        #endregion

        #region Private Methods

        private void NewContact()
        {
            if (CompanyProfile == null) return;

            // shouldn't add a new contact if cannot pass firstname and alias' validatios
            if (Validator.Validate().Count > 0) return;

            // Add mode together with a cleared alias flag lets name edits generate the alias for
            // the new contact.
            Mode = Mode.AddNew;
            _isAliasInputted = false;

            // enable the editor block
            if (!IsEditable) IsEditable = true;

            // Create new contact
            Contact = _userManagementService.CreateContactByCompanyProfile(CompanyProfile);
            // Child controls are loaded for the new contact before it is added and selected.
            InitializeData(Contact);

            // update data source
            _userManagementService.AddContactToCompanyProfile(CompanyProfile, Contact);
            // Makes the new contact the current item of the list.
            _contactsView.MoveCurrentTo(Contact);

            // focus on the firstname textbox
            OnPropertyChanged(() => FirstName);
            // Setting this property is how the view is asked to focus the first-name box.
            IsNameTextBoxFocused = true;

            // Both commands re-query CanExecute now that the list contains the new contact.
            _deleteCommand.RaiseCanExecuteChanged();
            _newCommand.RaiseCanExecuteChanged();
            OnPropertyChanged("ContactsView");
        }

        private bool CanAddContact()
        {
            // Checks run in order: no permission gives false; no view yet gives false; an empty
            // list gives true; any contact with a blank first name or alias gives false;
            // validation errors give false unless the one-shot flag is set; otherwise true.
            if (_hasModifyPermission)
            {
                // the contacts list is not loaded yet
                if (_contactsView == null) return false;
                // if there's no contact (can create one)
                if (_contactsView.Count == 0)
                {
                    return true;
                }
                // there should be only one FirstName empty row
                if (_contactsView.Cast<Contact>().Any(x => (String.IsNullOrWhiteSpace(x.FirstName)) || String.IsNullOrWhiteSpace(x.Alias)))
                {
                    return false;
                }
                // passing validator is required
                if (Validator.Validate().Count > 0)
                {
                    // CanExecute has a side effect here: it clears the flag, so only the first
                    // query after a blocked selection change returns true.
                    if (_invalidDuringChanging)
                    {
                        _invalidDuringChanging = false;
                        return true;
                    }
                    return false;
                }
            }
            return _hasModifyPermission;
        }

        private void DeleteContact(object parameter)
        {
            // The parameter is the list's selected items, so several contacts can be deleted at
            // once.
            var items = parameter as IList;

            if (items != null && items.Count > 0)
            {
                if (MessageBoxEx.ShowQuestionMessage(Resource.Contact_Delete_Confirm) == MessageBoxEx.ResultValue.Yes)
                {
                    // Copied into an array so both loops below work on one fixed snapshot of the
                    // selection.
                    Contact[] contactsToBeDeleted = new Contact[items.Count];
                    items.CopyTo(contactsToBeDeleted, 0);

                    bool isDeletedContactMainContact = false;

                    // Every selected contact is checked before any is removed; the first broken
                    // rule shows its message and cancels the whole deletion, and the commands are
                    // not refreshed on that path.
                    foreach (var deletedContact in contactsToBeDeleted)
                    {
                        var brokenRules = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().ValidateDeletionOfContact(deletedContact);

                        if (brokenRules.Count > 0)
                        {
                            MessageBoxEx.ShowErrorMessage(brokenRules[0].ErrorMessage);
                            return;
                        }
                    }
                    foreach (var deletedContact in contactsToBeDeleted)
                    {
                        _userManagementService.RemoveContactFromCompanyProfile(CompanyProfile, deletedContact);

                        // Tracks whether any removed contact was the main contact, e.g. deleting
                        // two contacts where the second is main still sets the flag.
                        isDeletedContactMainContact |= CompanyProfileBlockDetailsManagerBC.IsMainContact(_companyProfileBlockDetails, deletedContact);
                    }

                    if (isDeletedContactMainContact)
                    {
                        // The main contact is cleared rather than moved to another contact.
                        CompanyProfileBlockDetailsManagerBC.SetMainContact(_companyProfileBlockDetails, null);
                    }

                    // re-initialize the view after deletion
                    _contactsView.MoveCurrentToFirst();
                    // Reloads the editor through the normal selection path for the new first item,
                    // or for none.
                    ContactListSelectionChanged(_contactsView.CurrentItem as Contact);

                    // With no contacts left, the editor returns to view mode and is disabled.
                    if (CompanyProfile.Contacts.Count == 0)
                    {
                        Mode = Mode.View;
                        Contact = null;
                        IsEditable = false;
                    }
                }

                // Runs even when the user answers No to the confirmation.
                _deleteCommand.RaiseCanExecuteChanged();
                _newCommand.RaiseCanExecuteChanged();
                OnPropertyChanged("ContactsView");
            }
        }

        private bool CanDeleteContact(object parameter)
        {
            var items = parameter as IList;
            // Requires modify permission and at least one selected item.
            return _hasModifyPermission && (items != null && items.Count > 0);
        }

        private void ContactListSelectionChanging()
        {
            // On validation errors, it records the first contact with a blank first name or alias.
            // If the errors come from other fields, FirstOrDefault returns null and the selection
            // is allowed, but the one-shot flag is still set.
            if (Validator.Validate().Count > 0)
            {
                var invalidContacts = _contactsView.Cast<Contact>().Where(x => (String.IsNullOrWhiteSpace(x.FirstName)) || String.IsNullOrWhiteSpace(x.Alias));

                if (invalidContacts != null)
                {
                    _newContactWithErrors = invalidContacts.FirstOrDefault();
                    _invalidDuringChanging = true;
                }
            }
            _newCommand.RaiseCanExecuteChanged();
        }

        private void ContactListSelectionChanged(Contact contact)
        {
            // A contact recorded during SelectionChanging takes priority: the list moves back to
            // it, and the new selection is neither written back nor loaded.
            if (_newContactWithErrors != null)
            {
                _contactsView.MoveCurrentTo(_newContactWithErrors);
                _newContactWithErrors = null;
            }
            else
            {
                // The outgoing contact's child data is written back before Contact is replaced.
                UpdateSource();
                if (contact != null)
                {
                    Contact = contact;
                    InitializeData(Contact);

                    // For new added boxes, to make the validation work
                    if (!String.IsNullOrWhiteSpace(FirstName) || !String.IsNullOrWhiteSpace(contact.FirstName))
                    {
                        // Raised again so first-name validation runs for the newly shown contact.
                        OnPropertyChanged(() => FirstName);
                    }
                    // Notifies the other two name fields so the editor shows the new contact's
                    // values.
                    OnPropertyChanged(() => MiddleName);
                    OnPropertyChanged(() => LastName);
                }
            }
        }

        private void AliasKeyUp()
        {
            // Any key-up counts as alias input, even if the alias is later cleared, so
            // auto-generation stays off for this contact.
            _isAliasInputted = true;
            _newCommand.RaiseCanExecuteChanged();
        }

        private void FirstNameKeyUp()
        {
            // Typing in the first name can change whether a new contact may be added.
            _newCommand.RaiseCanExecuteChanged();
        }

        private void GenerateAliasIfFirstLetterChanged(string previousName, string currentName)
        {
            // First letters are compared case-insensitively, and an empty name counts as null,
            // e.g. "" to "j" compares null with 'J' and regenerates the alias in add mode.
            var previousFirstLetter = !string.IsNullOrEmpty(previousName) ? (char?)char.ToUpper(previousName[0]) : null;
            var currentFirstLetter = !string.IsNullOrEmpty(currentName) ? (char?)char.ToUpper(currentName[0]) : null;
            if (previousFirstLetter != currentFirstLetter && Mode == Mode.AddNew && _isAliasInputted == false)
                _userManagementService.GenerateAlias(Contact);
            // Raised for every name change, because CanAddContact checks for blank first names and
            // aliases.
            _newCommand.RaiseCanExecuteChanged();
        }

        private void OnUserControlDataChanged(object sender, EventArgs args)
        {
            // Writes the child data back to the contact, then refreshes the list so the displayed
            // rows show the new values.
            UpdateSource();
            _contactsView.Refresh();
        }
        #endregion
    }
}
