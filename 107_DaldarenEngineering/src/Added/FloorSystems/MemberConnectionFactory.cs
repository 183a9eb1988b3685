using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Names of the entities that member connections join.
    /// </summary>
    public static class MemberConnectionFactory
    {
        /// <summary>
        /// The name a connection gives the structural: its entity name.
        /// </summary>
        public static string GetConnectingEntityName(IStructural structural)
        {
            return structural.EntityName;
        }
    }
}
