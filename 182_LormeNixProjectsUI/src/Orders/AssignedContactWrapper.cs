/*
 * Pairs an assigned contact with the contact shown for it, and keeps a per-row list of contacts
 * the user can pick. The caller passes in the contacts not assigned elsewhere.
 * UpdateAvailableContacts then rebuilds the list so that it holds the current ContactInfo followed
 * by those candidates.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System;

namespace LormeNix.Projects.UI.Orders
{
    public class AssignedContactWrapper : ObservableObject
    {
        #region Fields (2)
        private ContactModel _contactInfo;
        private readonly AssignedContact _assignedContact;
        private ObservableCollection<ContactModel> _availableContacts = new ObservableCollection<ContactModel>();
        #endregion

        #region Constructors (1)
        public AssignedContactWrapper(ContactModel contactInfo,
                                     AssignedContact assignedContact)
        {
            this._contactInfo = contactInfo;
            this._assignedContact = assignedContact;
        }
        #endregion

        #region Properties (3)
        public AssignedContact AssignedContact => _assignedContact;

        public ContactModel ContactInfo
        {
            get { return _contactInfo; }
            set { SetObject(ref _contactInfo, value, "ContactInfo"); }
        }

        public ObservableCollection<ContactModel> AvailableContacts => _availableContacts;

        #endregion

        #region Methods (1)
        public void UpdateAvailableContacts(System.Collections.Generic.IEnumerable<ContactModel> unassignedContacts)
        {
            // Removes every entry except the one whose ContactId matches the current contact.
            // ToList takes a copy first, because removing from an ObservableCollection while
            // enumerating it throws InvalidOperationException. Entries are removed one at a time
            // rather than cleared, so the current contact's item stays in place.
            foreach (ContactModel contact in _availableContacts.Where(x => x.ContactId != _contactInfo?.ContactId).ToList())
            {
                _availableContacts.Remove(contact);
            }

            if(_contactInfo != null && !_availableContacts.Contains(_contactInfo))
                _availableContacts.Add(_contactInfo);

            // Candidates are appended after the current contact in name order; for example, Cole
            // and Abbot become Abbot, Cole.
            foreach (ContactModel contact in unassignedContacts.OrderBy(c => c.Name))
            {
                _availableContacts.Add(contact);
            }

        }
        #endregion
    }
}
