using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.SecurityLogic
{
    /// <summary>
    /// The privilege bits the projects screens test a user's grant against: seeing, editing, and
    /// running a business process (such as editing a service's cost), which is the execute grant.
    /// A right is held when every one of its bits is in the grant.
    /// </summary>
    public static class SecurityHandler
    {
        public const Privilege View = Privilege.Read;

        public const Privilege Edit = Privilege.Update;

        public const Privilege BusinessProcess = Privilege.Execute;
    }
}
