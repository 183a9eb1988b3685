/*
 * Holds the settings for one stub on a truss: its type and distance, extra stub length, seat cut
 * and overhang flags, bearing height, a sloped bottom chord flag and three offset points. Every
 * value is optional and stored exactly as given.
 */
namespace LormeNix.Serialization.Truss

{

    public sealed class StructureStubDetail
    {
        public StubTypeEnum? StubType { get; set; }
        public float? StubDistance { get; set; }
        public bool? MaintainSeatCut { get; set; }
        public bool? MaintainOverhangs { get; set; }
        public float? AdditionalStub { get; set; }
        public bool? LegDown { get; set; }
        /// <summary>
        /// SeatcutDifference and BearingHeight are plain stored numbers. Nothing in this class
        /// derives them from the other fields.
        /// </summary>
        public float? SeatcutDifference { get; set; }
        public float? BearingHeight { get; set; }
        public bool? HasSlopedBC { get; set; }
        public Point2D OffsetTCPoint { get; set; }
        public Point2D OffsetBCPoint { get; set; }
        public Point2D OffsetProfile { get; set; }
        
              public StructureStubDetail() { }

        /// <summary>
        /// Assigns each argument to its matching property without checks or defaults.
        /// </summary>
        public StructureStubDetail(StubTypeEnum? stubType, float? stubDistance, bool? maintainSeatCut, bool? maintainOverhangs, float? additionalStub, bool? legDown, float? seatcutDifference, float? bearingHeight, bool? hasSlopedBC, Point2D offsetTCPoint, Point2D offsetBCPoint, Point2D offsetProfile) {
            StubType = stubType;
            StubDistance = stubDistance;
            MaintainSeatCut = maintainSeatCut;
            MaintainOverhangs = maintainOverhangs;
            AdditionalStub = additionalStub;
            LegDown = legDown;
            SeatcutDifference = seatcutDifference;
            BearingHeight = bearingHeight;
            HasSlopedBC = hasSlopedBC;
            OffsetTCPoint = offsetTCPoint;
            OffsetBCPoint = offsetBCPoint;
            OffsetProfile = offsetProfile;
        }
    }
}
