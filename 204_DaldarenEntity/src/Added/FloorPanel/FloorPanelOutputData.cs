namespace Daldaren.Entity
{
    /// <summary>
    /// A floor panel's member as the panel exports write it (part 021's FloorPanelObj lists its
    /// joists, trusses, beams, accessories and decking with it): where it starts and stops, in
    /// the export's distance unit.
    /// </summary>
    public class FloorMemberObj
    {
        public float CoordXStart { get; set; }

        public float CoordYStart { get; set; }

        public float CoordZStart { get; set; }

        public float CoordXStop { get; set; }

        public float CoordYStop { get; set; }

        public float CoordZStop { get; set; }

        /// <summary>The label of the member the row is written for (part 185 names its nail lines by it).</summary>
        public string MemberLabel { get; set; }
    }

    /// <summary>
    /// A floor panel's fastener spacing and edge offsets as the panel exports write them (part
    /// 021's FloorPanelObj holds one, null until the spacing is known).
    /// </summary>
    public class SpacingAndOffsets
    {
        public SpacingAndOffsets(float fieldSpacing, float edgeSpacing, float distanceFromTGEdge, float distanceFromSquareEdge,
                                 float distanceFromMemberEnd, bool provideNailingForBlocking,
                                 Daldaren.ServiceInterfaces.NailPlacementMethod nailPlacementMethod,
                                 float distanceFromMemberEndInEndZone, float endZoneFastenerSpacing)
        {
            FieldSpacing = fieldSpacing;
            EdgeSpacing = edgeSpacing;
            DistanceFromTGEdge = distanceFromTGEdge;
            DistanceFromSquareEdge = distanceFromSquareEdge;
            DistanceFromMemberEnd = distanceFromMemberEnd;
            ProvideNailingForBlocking = provideNailingForBlocking;
            NailPlacementMethod = nailPlacementMethod;
            DistanceFromMemberEndInEndZone = distanceFromMemberEndInEndZone;
            EndZoneFastenerSpacing = endZoneFastenerSpacing;
        }

        /// <summary>The nail spacing along a member in the decking's field.</summary>
        public float FieldSpacing { get; }

        /// <summary>The nail spacing along a member under a sheet's edge.</summary>
        public float EdgeSpacing { get; }

        public float DistanceFromTGEdge { get; }

        public float DistanceFromSquareEdge { get; }

        public float DistanceFromMemberEnd { get; }

        public bool ProvideNailingForBlocking { get; }

        /// <summary>Sheet by sheet, or over the panel's whole extent.</summary>
        public Daldaren.ServiceInterfaces.NailPlacementMethod NailPlacementMethod { get; }

        public float DistanceFromMemberEndInEndZone { get; }

        public float EndZoneFastenerSpacing { get; }
    }

    /// <summary>
    /// What went wrong in working out a floor panel's output frame (its joists' direction and the
    /// decking's), as the exports report it (parts 058, 170, 171, 185). Flags: several can hold.
    /// </summary>
    [System.Flags]
    public enum TransformationErrors
    {
        None = 0,

        /// <summary>The panel holds no joist or truss to take the direction from.</summary>
        NoJoist = 1,

        /// <summary>No edge of the panel runs parallel with its joists or trusses.</summary>
        NoParallelTruss = 2,

        /// <summary>The frame from the joists could not be made.</summary>
        InvalidJoistTransformation = 4,

        /// <summary>The frame from the decking could not be made.</summary>
        InvalidDeckingTransformation = 8,

        // The names parts 058 and 171 give the same finding (their message is NoParallelTruss's).
        WidthLengthErrors = NoParallelTruss,
        PanelHasNormalEdges = NoParallelTruss
    }
}
