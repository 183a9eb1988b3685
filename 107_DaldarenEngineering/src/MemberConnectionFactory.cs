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

        /// <summary>
        /// A support (or load) of a member problem from the begin to the end point along the
        /// member (member-local), over the contact area, that bears on no entity of the model: a
        /// wall header's members resting on each other or on its studs. It has the role given and
        /// the kind of member problem it joins; the caller names what it stands for.
        /// </summary>
        public static IMemberConnection CreateNoBearingMemberConnection(FPoint begPoint, FPoint endPoint, float connectionArea, MemberRole role, MemberProblemType problemType)
        {
            return new NoBearingMemberConnection(begPoint, endPoint, connectionArea, role, problemType, string.Empty);
        }

        /// <summary>
        /// A truss header's support on the studs beneath it, from the begin to the end point along
        /// the truss (truss-local), over the contact area (the bottom chord's depth by the length it
        /// bears), named as given.
        /// </summary>
        public static IMemberConnection CreateStudTrussSupportConnection(FPoint begPoint, FPoint endPoint, float connectionArea, string name)
        {
            return new NoBearingMemberConnection(begPoint, endPoint, connectionArea, MemberRole.Supporting, MemberProblemType.HeaderToHeader, name);
        }
    }
}
