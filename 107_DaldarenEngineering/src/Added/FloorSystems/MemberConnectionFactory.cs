using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Names of the entities that member connections join, and the connections placed by hand.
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

        /// <summary>
        /// A support placed by hand on the solid (linked to the supporter, or to none), from the
        /// begin to the end point along it, touching the face over the contact area.
        /// </summary>
        public static IUnlinkedSolidMemberConnection CreateUnlinkedSolidMemberConnection(IStructural supported, IStructural supporter, FPoint begPoint, FPoint endPoint,
            float connectionArea, ContactFaceType connectingFaceType, UnlinkedSolidSupportStrengthType strengthType)
        {
            return new UnlinkedSolidMemberConnection(supported, supporter, begPoint, endPoint, connectionArea, connectingFaceType, strengthType);
        }
    }
}
