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
    }
}
