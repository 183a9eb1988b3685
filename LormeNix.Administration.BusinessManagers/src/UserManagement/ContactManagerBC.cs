using System.Collections.Generic;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Foundation.Validation;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The manager controller of contacts.
    /// </summary>
    public class ContactManagerBC : RootEntityManagerBC<Contact, ContactManagerBC>
    {
        protected override bool Realize(Contact entity)
        {
            return true;
        }

        /// <summary>
        /// The rules that deleting the contact breaks (the contact controller's delete validation); none where it may go.
        /// </summary>
        public List<BrokenRule> ValidateDeletionOfContact(Contact contact)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<List<BrokenRule>, Contact>(
                ContactBC.CustomFunction.ValidateDeletionOfContact, contact);
        }
    }
}
