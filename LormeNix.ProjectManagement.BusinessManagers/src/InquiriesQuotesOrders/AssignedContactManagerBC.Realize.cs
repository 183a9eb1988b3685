using System;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The assigned contact made whole for the order screens (part 182), which show its contact's
    /// name, email and phone at once.
    /// </summary>
    public partial class AssignedContactManagerBC
    {
        /// <summary>
        /// Gives the assigned contact its contact where the cache doesn't hold it: read by the
        /// contact manager (and cached).
        /// </summary>
        public void FullyRealizeAssignedContact(AssignedContact assignedContact)
        {
            if (assignedContact == null || assignedContact.ContactsId == Guid.Empty || assignedContact.Contact != null)
            {
                return;
            }

            Contact contact = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().Get(assignedContact.ContactsId);
            if (contact != null)
            {
                assignedContact.Contact = contact;
            }
        }
    }
}
