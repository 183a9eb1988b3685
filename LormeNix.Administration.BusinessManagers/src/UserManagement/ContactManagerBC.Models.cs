using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The contacts of a company as the order screens (part 182) list them, read by the contact
    /// controller (137) and its DAC.
    /// </summary>
    public partial class ContactManagerBC
    {
        /// <summary>
        /// The company's contacts (name, email, phone, job title and whether active); the inactive
        /// ones only where asked for. None for no company.
        /// </summary>
        public IEnumerable<ContactModel> GetContactModelByCompany(Guid companyId, bool includeInactive = false)
        {
            if (companyId == Guid.Empty)
            {
                return Enumerable.Empty<ContactModel>();
            }

            IEnumerable<ContactModel> contacts = TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<ContactModel>, Contact>(
                ContactBC.CustomFunction.GetContactModelByCompany, companyId, includeInactive) ?? Enumerable.Empty<ContactModel>();
            return contacts.Where(contact => includeInactive || contact.IsActive).ToList();
        }
    }
}
