/*
 * Describes one member as a sealed settable record that implements IPiece. It holds identity and
 * labels, type and removal state, geometry (lines, cut lines, polygons and notches), the joint
 * lock status at each end, layer and ply data, and a link to NextMember. The long constructor
 * copies each of its thirty-five arguments into the matching property with no checks. The only
 * computed member is Type, which always reports Member.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Member : IPiece
    {
        public Member()
        {
        }

        /// <summary>
        /// The lists, the NextMember object and the NotchCollection are stored by reference, so the
        /// new member shares them with the caller.
        /// </summary>
        public Member(System.Guid? id, string internalLabel, string externalLabel, bool? exists, float? angle, RemovalState? removalState, MemberType? memberType, EntityTypeMember? entityMemberType, Member nextMember, int? partNo, System.Collections.Generic.List<Line> lineCollection, System.Collections.Generic.List<MLine> mLineCollection, JointLockStatus? jointLockStatusEnd0, JointLockStatus? jointLockStatusEnd1, bool? showStatus, System.Collections.Generic.List<MLine> startCutLines, System.Collections.Generic.List<MLine> endCutLines, LineType? lineType, LineLocn? lineLocation, LineParameter lineParams, bool? isApplyOffsetTimesSize, bool? isSlopeStoredAsRatio, int? layer, int? plies, bool? isOnFlat, bool? areLinesSolved, MemberEnds? infiniteEnd, bool? hasLongEdgeBevel, int? points, System.Collections.Generic.List<Point2D> polygon, System.Collections.Generic.List<System.Collections.Generic.List<MLine>> polygonLines, bool? isStructural, NotchCollection notches, System.Collections.Generic.List<Point2D> modifiedPolygon, EntityTypeMember? defaultEntityTypeMember)
        {
            ID = id;
            InternalLabel = internalLabel;
            ExternalLabel = externalLabel;
            Exists = exists;
            Angle = angle;
            RemovalState = removalState;
            MemberType = memberType;
            EntityMemberType = entityMemberType;
            NextMember = nextMember;
            PartNo = partNo;
            LineCollection = lineCollection;
            MLineCollection = mLineCollection;
            JointLockStatusEnd0 = jointLockStatusEnd0;
            JointLockStatusEnd1 = jointLockStatusEnd1;
            ShowStatus = showStatus;
            StartCutLines = startCutLines;
            EndCutLines = endCutLines;
            LineType = lineType;
            LineLocation = lineLocation;
            LineParams = lineParams;
            IsApplyOffsetTimesSize = isApplyOffsetTimesSize;
            IsSlopeStoredAsRatio = isSlopeStoredAsRatio;
            Layer = layer;
            Plies = plies;
            IsOnFlat = isOnFlat;
            AreLinesSolved = areLinesSolved;
            InfiniteEnd = infiniteEnd;
            HasLongEdgeBevel = hasLongEdgeBevel;
            Points = points;
            Polygon = polygon;
            PolygonLines = polygonLines;
            IsStructural = isStructural;
            Notches = notches;
            ModifiedPolygon = modifiedPolygon;
            DefaultEntityTypeMember = defaultEntityTypeMember;
        }

        /// <summary>
        /// Returns typeof(Member) for every instance; it is read-only and computed, so it holds no
        /// state and is unaffected by the constructor.
        /// </summary>
        public System.Type Type { get { return typeof(Member); } }

        public System.Guid? ID { get; set; }

        public string InternalLabel { get; set; }

        public string ExternalLabel { get; set; }

        public bool? Exists { get; set; }

        public float? Angle { get; set; }

        public RemovalState? RemovalState { get; set; }

        public MemberType? MemberType { get; set; }

        public EntityTypeMember? EntityMemberType { get; set; }

        /// <summary>
        /// Members can link into a chain through this property; walking it ends at null, and
        /// nothing in this class limits the chain's length or checks for a link back to an earlier
        /// member.
        /// </summary>
        public Member NextMember { get; set; }

        public int? PartNo { get; set; }

        public System.Collections.Generic.List<Line> LineCollection { get; set; }

        public System.Collections.Generic.List<MLine> MLineCollection { get; set; }

        /// <summary>
        /// JointLockStatusEnd0 and JointLockStatusEnd1 hold the status of the two ends separately;
        /// nothing here makes them agree.
        /// </summary>
        public JointLockStatus? JointLockStatusEnd0 { get; set; }

        public JointLockStatus? JointLockStatusEnd1 { get; set; }

        public bool? ShowStatus { get; set; }

        public System.Collections.Generic.List<MLine> StartCutLines { get; set; }

        public System.Collections.Generic.List<MLine> EndCutLines { get; set; }

        public LineType? LineType { get; set; }

        public LineLocn? LineLocation { get; set; }

        public LineParameter LineParams { get; set; }

        public bool? IsApplyOffsetTimesSize { get; set; }

        public bool? IsSlopeStoredAsRatio { get; set; }

        public int? Layer { get; set; }

        public int? Plies { get; set; }

        public bool? IsOnFlat { get; set; }

        public bool? AreLinesSolved { get; set; }

        public MemberEnds? InfiniteEnd { get; set; }

        public bool? HasLongEdgeBevel { get; set; }

        /// <summary>
        /// Points is a separate count that is not derived from Polygon, so it may differ from
        /// Polygon.Count.
        /// </summary>
        public int? Points { get; set; }

        public System.Collections.Generic.List<Point2D> Polygon { get; set; }

        /// <summary>
        /// Each inner list of MLine is its own group; the outer list and each inner list may be
        /// null or empty.
        /// </summary>
        public System.Collections.Generic.List<System.Collections.Generic.List<MLine>> PolygonLines { get; set; }

        public bool? IsStructural { get; set; }

        public NotchCollection Notches { get; set; }

        /// <summary>
        /// Stored alongside Polygon; nothing here derives one from the other.
        /// </summary>
        public System.Collections.Generic.List<Point2D> ModifiedPolygon { get; set; }

        /// <summary>
        /// Shares its type with EntityMemberType, but the two are set independently.
        /// </summary>
        public EntityTypeMember? DefaultEntityTypeMember { get; set; }
    }
}
