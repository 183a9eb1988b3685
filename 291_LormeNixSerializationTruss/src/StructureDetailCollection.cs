/*
 * Groups structure details into left, right and intermediate lists. The constructor keeps each
 * list by reference, and a null list and an empty one are both possible and stay distinct.
 */
#nullable enable
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureDetailCollection
    {
        public List<StructureDetail>? LeftDetails { get; set; }
        public List<StructureDetail>? RightDetails { get; set; }
        public List<StructureDetail>? IntermediateDetails { get; set; }

        public StructureDetailCollection()
        {
        }

        public StructureDetailCollection(
            List<StructureDetail>? leftDetails,
            List<StructureDetail>? rightDetails,
            List<StructureDetail>? intermediateDetails)
        {
            LeftDetails = leftDetails;
            RightDetails = rightDetails;
            IntermediateDetails = intermediateDetails;
        }
    }
}
