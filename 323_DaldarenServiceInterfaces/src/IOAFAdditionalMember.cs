using System.Collections.Generic;
using Daldaren.ServiceInterfaces.FloorSystems;

using Lormenix.Design;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Contract for a manually added member used in floor-system analysis; members already carry
    /// summaries, so this covers only the interface's role.
    /// </summary>
    public interface IOAFAdditionalMember
    {
        /// <summary>
        /// Identifies the structural character of the added manual member.
        /// </summary>
        StructuralType Type { get; }

        /// <summary>
        /// Holds the start and end points of line member or its boundary.
        /// </summary>
        IEnumerable<FEMPoint> EdgePoints { get; }

        /// <summary>
        /// Holds information required to create a member.
        /// </summary>
        IMemberPayload MemberPayload { get; }
    }
}
