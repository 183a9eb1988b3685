/*
 * Holds one additional structural member for XML output: its structural type, the edge points
 * outlining its geometry and its member payload. The internal constructor sets all three once, and
 * they are exposed through get-only properties.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Lormenix.Design;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using System.Collections.Generic;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    class OAFAdditionalMember : IOAFAdditionalMember
    {
        internal OAFAdditionalMember(StructuralType type, IEnumerable<FEMPoint> edgePoints, IMemberPayload memberPayload)
        {
            this.Type = type;
            // The sequence reference is stored as given, not copied.
            this.EdgePoints = edgePoints;
            this.MemberPayload = memberPayload;
        }

        [XmlElement]
        public StructuralType Type { get; }

        [XmlEnumerableElement(Name = "AdditionalMemberGeometry", ChildName = "EdgePoint")]
        public IEnumerable<FEMPoint> EdgePoints { get; }

        [XmlElement]
        public IMemberPayload MemberPayload { get; }
    }
}
