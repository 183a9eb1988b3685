using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Foundation.Validation;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The manager controller of contacts.
    /// </summary>
    public partial class ContactManagerBC : RootEntityManagerBC<Contact, ContactManagerBC>, IContactManagerBC
    {
        protected override bool Realize(Contact entity)
        {
            return true;
        }

        /// <summary>
        /// The rules that deleting the contact breaks (the contact controller's delete validation); none where it may go.
        /// </summary>
        /// <summary>
        /// Makes the contact one of the company's contacts (once), naming the company.
        /// </summary>
        public void AddContactToCompanyProfile(CompanyProfile companyProfile, Contact contact)
        {
            contact.CompanyProfileId = companyProfile.Id;
            EntityCollection<Contact> contacts = companyProfile.GetContacts();
            if (!contacts.Any(known => known.Id == contact.Id))
            {
                contacts.Add(contact);
            }
        }

        /// <summary>
        /// The company's contacts, in a list of their own (the projects screens, part 182, show and pick from it).
        /// </summary>
        public ObservableCollection<Contact> GetContactsFromCompanyProfile(CompanyProfile companyProfile)
        {
            return new ObservableCollection<Contact>(companyProfile.GetContacts());
        }

        /// <summary>
        /// Takes the contact out of the company's contacts.
        /// </summary>
        public void RemoveContactFromCompanyProfile(CompanyProfile companyProfile, Contact contact)
        {
            EntityCollection<Contact> contacts = companyProfile.GetContacts();
            foreach (Contact known in contacts.Where(known => known.Id == contact.Id).ToList())
            {
                contacts.Remove(known);
            }
        }

        public List<BrokenRule> ValidateDeletionOfContact(Contact contact)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<List<BrokenRule>, Contact>(
                ContactBC.CustomFunction.ValidateDeletionOfContact, contact);
        }
    }
}
