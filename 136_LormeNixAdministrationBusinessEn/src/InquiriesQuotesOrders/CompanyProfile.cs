/*
 * Holds a company's profile data: names, URL, active flag, bill-to company, billing address,
 * note-type settings and default IDs, plus collections of contacts, email addresses, phone
 * numbers, postal addresses, notes and type items. Most setters go through the base class Set and
 * SetString helpers. The bill-to company and billing address object setters also keep their
 * matching ID fields in step. Outside callers see contact data through read-only wrappers, while
 * same-assembly code and the ICompanyProfileCollection interface reach the underlying collections.
 * After deserialization, a callback moves a legacy single type into the Types collection.
 */
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// This class represents a company profile potentially associated with a truss marking.
    /// </summary>
    [Serializable()]
    public class CompanyProfile : CacheableEntity, IShallowLoadable, ICompanyProfileCollection
    {
        private string _name;
        private string _companyId;
        private string _alternateName;
        private bool _useAlternativeName;
        private string _url;
        private bool _isActive;
        private bool _shallowLoaded;
        private bool _linkMultipleStructuresToFirst;
        private Guid? _defaultImportPatternId;
        private Guid? _defaultDisplayOrderTransactionNoteTypeId;
        private Guid? _defaultDisplayStructureNoteTypeId;

        private EntityCollection<Contact> _contacts;

        private EntityCollection<EmailAddress> _emailAddresses;

        private EntityCollection<PhoneNumber> _phoneNumbers;

        private EntityCollection<PostalAddress> _postalAddresses;

        private EntityCollection<CompanyProfileNote> _notes;

        /// <summary>
        /// Read only by OnDeserialized, which moves its value into _types and then clears it.
        /// </summary>
        [Obsolete("Provided for backwards compatibility only.")]
        private ApplicationSelectionListItem _type;

        /// <summary>
        /// Created here and created again in OnDeserialized when deserialization leaves it null.
        /// </summary>
        [AssociateChildren("BusinessMgmt", "CompanyProfileSelectionLists", "CompanyProfilesId", "SelectionListsId")]
        private EntityCollection<ApplicationSelectionListItem> _types =
            new EntityCollection<ApplicationSelectionListItem>();


        /// <summary>
        /// The ID is paired with _billToCompany. The BillToCompany setter updates this ID, but
        /// setting BillToCompanyId does not touch the object field.
        /// </summary>
        private Guid? _billToCompanyId;
        [Associate("_billToCompanyId")]
        private CompanyProfile _billToCompany;

        /// <summary>
        /// The ID is paired with _billingPostalAddress in the same way: the object setter writes
        /// the ID, but the ID setter leaves the object alone.
        /// </summary>
        private Guid? _billingAddressId;
        [Associate("_billingAddressId", true)]
        private PostalAddress _billingPostalAddress;


        /// <summary>
        /// Selects which note in _notes GetDefaultNote and AddDefaultNote work with.
        /// </summary>
        private Guid _noteTypeId;

        public CompanyProfile()
        {
            _contacts = new EntityCollection<Contact>();
            _emailAddresses = new EntityCollection<EmailAddress>();
            _postalAddresses = new EntityCollection<PostalAddress>();
            _phoneNumbers = new EntityCollection<PhoneNumber>();
            _notes = new EntityCollection<CompanyProfileNote>();
            // Sets the note type used when no full constructor argument replaces it.
            _noteTypeId = SystemSelectionListItemIds.OrderNoteTypeSummary;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the collections and the default note type
        /// exist before the ID is stored.
        /// </summary>
        public CompanyProfile(Guid id) : this()
        {
            _id = id;
        }

        /// <summary>
        /// Assigns the fields directly, so none of the Set helpers run. For example, an empty
        /// alternateName with useAlternativeName true stays true here, unlike through the
        /// AlternateName setter. The last three parameters default to null, null and false.
        /// </summary>
        public CompanyProfile(Guid id, string name, string alternateName, bool useAlternativeName, string url,
            Guid? billToCompanyId, string companyId, Guid? postalAddressId, bool isActive, Guid noteTypeId,
            SqlBinary timeStamp, Guid? defaultImportPatternId, Guid? defaultDisplayOrderTransactionNoteTypeId = null,
            Guid? defaultDisplayStructureNoteTypeId = null, bool linkMultipleStructuresToFirst = false)
            : this(id)
        {
            _name = name;
            _alternateName = alternateName;
            _useAlternativeName = useAlternativeName;
            _url = url;
            _billToCompanyId = billToCompanyId;
            _companyId = companyId;
            _billingAddressId = postalAddressId;
            _isActive = isActive;
            _noteTypeId = noteTypeId;
            _defaultImportPatternId = defaultImportPatternId;
            _defaultDisplayOrderTransactionNoteTypeId = defaultDisplayOrderTransactionNoteTypeId;
            _defaultDisplayStructureNoteTypeId = defaultDisplayStructureNoteTypeId;
            _linkMultipleStructuresToFirst = linkMultipleStructuresToFirst;
            TimeStamp = timeStamp;
        }

        public string Name
        {
            set { SetString(ref _name, value, true, "Name"); }
            get { return _name; }
        }

        public string AlternateName
        {
            set
            {
                SetString(ref _alternateName, value, true, "AlternateName");

                // Tests the stored field rather than value, after SetString has run. A null or
                // empty name turns UseAlternativeName off through its own setter.
                if (string.IsNullOrEmpty(_alternateName))
                {
                    UseAlternativeName = false;
                }
            }
            get { return _alternateName; }
        }

        public bool UseAlternativeName
        {
            set { Set(ref _useAlternativeName, value, "UseAlternativeName"); }
            get { return _useAlternativeName; }
        }

        public string URL
        {
            set { SetString(ref _url, value, true, "URL"); }
            get { return _url; }
        }


        public bool IsActive
        {
            set { Set(ref _isActive, value, "IsActive"); }
            get { return _isActive; }
        }


        public Guid NoteTypeId
        {
            get { return _noteTypeId; }
            set { Set(ref _noteTypeId, value, "NoteTypeId"); }
        }

        public Guid? BillToCompanyId
        {
            set { Set(ref _billToCompanyId, value, "BillToCompanyId"); }
            get { return _billToCompanyId; }
        }

        public CompanyProfile BillToCompany
        {
            set
            {
                // The ID is synchronized only when Set returns true.
                if (Set(ref _billToCompany, value, "BillToCompany"))
                {
                    if (_billToCompany != null)
                    {
                        // The ID is written straight to the field, not through the BillToCompanyId
                        // setter, so that setter's Set call is not made.
                        _billToCompanyId = _billToCompany.Id;
                    }
                    else
                    {
                        _billToCompanyId = null;
                    }
                }
            }
            get { return _billToCompany; }
        }

        public string CompanyId
        {
            set { SetString(ref _companyId, value, true, "CompanyId"); }
            get { return _companyId; }
        }


        public Guid? BillingAddressId
        {
            set { Set(ref _billingAddressId, value, "BillingAddressId"); }
            get { return _billingAddressId; }
        }

        public PostalAddress BillingPostalAddress
        {
            set
            {
                // The same pattern as BillToCompany: the ID field is updated only when Set returns
                // true, and is cleared when the address is null.
                if (Set(ref _billingPostalAddress, value, "BillingPostalAddress"))
                {
                    if (_billingPostalAddress != null)
                    {
                        _billingAddressId = _billingPostalAddress.Id;
                    }
                    else
                    {
                        _billingAddressId = null;
                    }
                }
            }
            get { return _billingPostalAddress; }
        }

        public IReadOnlyList<EmailAddress> EmailAddresses
        {
            get
            {
                // Each call wraps the live collection in a new read-only view, so later additions
                // show through it while callers cannot add or remove items.
                return new ReadOnlyObservableCollection<EmailAddress>(_emailAddresses);
            }
        }

        public IReadOnlyList<PhoneNumber> PhoneNumbers
        {
            get
            {
                return new ReadOnlyObservableCollection<PhoneNumber>(_phoneNumbers);
            }
        }

        public string MainPhoneNumber
        {
            get
            {
                // look for a default number
                if ((_phoneNumbers == null) || !_phoneNumbers.Any())
                {
                    return string.Empty;
                }

                // Prefers the first phone number marked IsDefault and otherwise uses the first in
                // the list. For example, [A, B(default)] formats B, and [A, B] with no default
                // formats A.
                return GetFormattedPhoneNumber((_phoneNumbers.FirstOrDefault(p => p.IsDefault) ?? _phoneNumbers[0]));
            }
        }

        public string MainEmailAddress
        {
            get
            {
                if ((_emailAddresses == null) || !_emailAddresses.Any())
                {
                    return string.Empty;
                }
                // Uses the first default address's Email. If there is no default, or its Email is
                // null, the ?. and ?? fall back to the first address's Email.
                return _emailAddresses.FirstOrDefault(a => a.IsDefault)?.Email ?? _emailAddresses[0].Email;
            }
        }

        public IReadOnlyList<PostalAddress> PostalAddresses
        {
            get
            {
                return new ReadOnlyObservableCollection<PostalAddress>(_postalAddresses);
            }
        }

        public ReadOnlyObservableCollection<Contact> Contacts
        {
            get
            {
                return new ReadOnlyObservableCollection<Contact>(_contacts);
            }
        }

        public Guid? DefaultImportPatternId
        {
            set { Set(ref _defaultImportPatternId, value, "DefaultImportPatternId"); }
            get { return _defaultImportPatternId; }
        }

        public Guid? DefaultDisplayOrderTransactionNoteTypeId
        {
            set { Set(ref _defaultDisplayOrderTransactionNoteTypeId, value, "DefaultDisplayOrderTransactionNoteTypeId"); }
            get { return _defaultDisplayOrderTransactionNoteTypeId; }
        }

        public Guid? DefaultDisplayStructureNoteTypeId
        {
            set { Set(ref _defaultDisplayStructureNoteTypeId, value, "DefaultDisplayStructureNoteTypeId"); }
            get { return _defaultDisplayStructureNoteTypeId; }
        }

        public bool ShallowLoaded
        {
            // Written directly without Set, unlike the other properties.
            set { _shallowLoaded = value; }
            get { return _shallowLoaded; }
        }

        public bool LinkMultipleStructuresToFirst
        {
            set { Set(ref _linkMultipleStructuresToFirst, value, "LinkMultipleStructuresToFirst"); }
            get { return _linkMultipleStructuresToFirst; }
        }

        public EntityCollection<ApplicationSelectionListItem> Types
        {
            // Returns the collection itself, so callers can change its contents.
            get { return _types; }
        }

        public IEnumerable<CompanyProfileNote> Notes
        {
            // Returns the underlying collection typed only as IEnumerable.
            get { return _notes; }
        }

        public CompanyProfileNote GetDefaultNote()
        {
            // Looks up the note matching the current NoteTypeId, so changing NoteTypeId changes
            // which note is returned.
            return GetNote(NoteTypeId);
        }


        public CompanyProfileNote GetNote(Guid noteTypeId)
        {
            // Returns the first note with the given type, or null when none matches.
            return _notes.FirstOrDefault(x => x.NoteTypeId == noteTypeId);
        }

        public CompanyProfileNote AddDefaultNote()
        {
            // Returns the note found before adding; when a note is created here the method
            // returns the new note.
            var profileNote = GetDefaultNote();

            if (profileNote == null)
            {
                // Creates the note with this profile's Id and the current NoteTypeId. Calling the
                // method again finds this note instead of adding a second one.
                profileNote = new CompanyProfileNote(Id, null, NoteTypeId, false);
                _notes.Add(profileNote);
            }

            return profileNote;
        }

        /// <summary>
        /// These internal accessors give same-assembly code the mutable collections that the public
        /// properties wrap or expose only as IEnumerable.
        /// </summary>
        internal EntityCollection<Contact> GetContacts()
        {
            return _contacts;
        }

        internal EntityCollection<EmailAddress> GetEmailAddresses()
        {
            return _emailAddresses;
        }

        internal EntityCollection<PostalAddress> GetPostalAddresses()
        {
            return _postalAddresses;
        }

        internal EntityCollection<PhoneNumber> GetPhoneNumbers()
        {
            return _phoneNumbers;
        }

        internal EntityCollection<CompanyProfileNote> GetNotes()
        {
            return _notes;
        }

        /// <summary>
        /// These explicit interface implementations return the same underlying collections, visible
        /// only through an ICompanyProfileCollection reference.
        /// </summary>
        IEnumerable<Contact> ICompanyProfileCollection.GetContacts()
        {
            return _contacts;
        }

        IEnumerable<EmailAddress> ICompanyProfileCollection.GetEmailAddresses()
        {
            return _emailAddresses;
        }

        IEnumerable<PostalAddress> ICompanyProfileCollection.GetPostalAddresses()
        {
            return _postalAddresses;
        }

        IEnumerable<PhoneNumber> ICompanyProfileCollection.GetPhoneNumbers()
        {
            return _phoneNumbers;
        }

        IEnumerable<CompanyProfileNote> ICompanyProfileCollection.GetNotes()
        {
            return _notes;
        }

        /// <summary>
        /// Gets a formated version of the given phone number
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <returns></returns>
        private string GetFormattedPhoneNumber(PhoneNumber phoneNumber)
        {
            // With an extension, the result is "(AreaCode) Number x Extension" with the extension
            // trimmed. For example, "555", "1234" and " 12 " give "(555) 1234 x 12".
            if (!string.IsNullOrEmpty(phoneNumber.Extension))
            {
                return string.Format("({0}) {1} x {2}", phoneNumber.AreaCode, phoneNumber.Number,
                    phoneNumber.Extension.Trim());
            }
            // Without an extension the result ends with a space: "555" and "1234" give "(555) 1234
            // ".
            return string.Format("({0}) {1} ", phoneNumber.AreaCode, phoneNumber.Number);
        }

        /// <summary>
        /// Custom deserialization for backwards compatibility.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Formatter deserialization of a [Serializable] type runs neither constructors nor
            // field initializers, so an older stream without _types leaves it null.
            if (_types == null)
            {
                _types = new EntityCollection<ApplicationSelectionListItem>();
            }

            // read in the old single type if it's still there and update the new Types collection
            if (_type != null)
            {
                // Clearing _type after copying keeps the legacy value from being stored in two
                // places.
                _types.Add(_type);
                _type = null;
            }

        }
    }
}
