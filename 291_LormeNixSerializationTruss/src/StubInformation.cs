/*
 * Holds the options for creating a stub: its distance, end and top methods, stub type, a leg-down
 * flag, and flags for which existing features to keep.
 */
namespace LormeNix.Serialization.Truss

{
    public sealed class StubInformation 
    {
        public float? Distance { get; set; }
        public StubEndMethodEnum? EndMethod { get; set; }
        public StubTopMethodEnum? TopMethod { get; set; }
        public StubTypeEnum? StubType { get; set; }
        public bool? LegDown { get; set; }
        /// <summary>
        /// The Maintain flags are independent nullable values; this class does not make any of them
        /// imply another.
        /// </summary>
        public bool? MaintainEndDetails { get; set; }
        public bool? MaintainSeatCut { get; set; }
        public bool? MaintainWebs { get; set; }
        public bool? MaintainSplices { get; set;}
        public bool? MaintainOverhangs { get; set; }

        public StubInformation() { }

        /// <summary>
        /// Assigns all ten arguments to their properties as given.
        /// </summary>
        public StubInformation(float? distance, StubEndMethodEnum? endMethod, StubTopMethodEnum? topMethod, StubTypeEnum? stubType, bool? legDown, bool? maintainEndDetails, bool? maintainSeatCut, bool? maintainWebs, bool? maintainSplices, bool? maintainOverhangs) {
            Distance = distance;
            EndMethod = endMethod;
            TopMethod = topMethod;
            StubType = stubType;
            LegDown = legDown;
            MaintainEndDetails = maintainEndDetails;
            MaintainSeatCut = maintainSeatCut;
            MaintainWebs = maintainWebs;
            MaintainSplices = maintainSplices;
            MaintainOverhangs = maintainOverhangs;
        }
    }
}
