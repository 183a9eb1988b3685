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

        // What the exports (parts 015, 058, 170, 171, 185) read and write of a row besides its
        // extent; FloorFastenerHelper fills them for the panel's members and decking.

        /// <summary>The id of the entity the row is written for.</summary>
        public string MemberID { get; set; }

        /// <summary>The kind of the entity ("FloorTruss" for a floor truss; part 015 labels those apart).</summary>
        public string Type { get; set; }

        /// <summary>The member's material as the cutting files name it (its product name).</summary>
        public string Quality { get; set; }

        /// <summary>The member's size as text, width by thickness.</summary>
        public string Measurements { get; set; }

        /// <summary>The member's length as display text.</summary>
        public string Length { get; set; }

        public float ActualLength { get; set; }

        public float ActualWidth { get; set; }

        public float ActualThickness { get; set; }

        public float NominalLength { get; set; }

        public float NominalWidth { get; set; }

        public float NominalThickness { get; set; }

        /// <summary>1 when the member runs along the output's Y axis, else 0.</summary>
        public int PartIsVertical { get; set; }

        /// <summary>1 when the member runs along the output's X axis, else 0.</summary>
        public int PartIsHorizontal { get; set; }

        /// <summary>The member's structural kind (its StructuralType) as a number.</summary>
        public int OCMStructureType { get; set; }

        /// <summary>The member's structural kind by name (the exports sort and write rows by it).</summary>
        public string OCMStructureTypeName { get; set; }

        /// <summary>The member's reference edge in plan.</summary>
        public Daldaren.Geometry.LineSeg ReferenceLineSeg { get; set; }

        /// <summary>The panel's spacing and offsets the member is nailed by (part 171 hands them to each member row).</summary>
        public SpacingAndOffsets SpacingAndOffsets { get; set; }

        /// <summary>The row's outline in the output frame and unit.</summary>
        public Daldaren.Geometry.PolygonN PlanPolygon { get; set; }

        private System.Collections.Generic.List<NailingLineObj> nailingLines = new System.Collections.Generic.List<NailingLineObj>();

        /// <summary>For a decking row: the nail lines that fasten it to the members under it.</summary>
        public System.Collections.Generic.List<NailingLineObj> NailingLines
        {
            get { return nailingLines; }
            set { nailingLines = value ?? new System.Collections.Generic.List<NailingLineObj>(); }
        }

        /// <summary>The member's material by name (its product name; empty where the member has no material): part 058's PNL legend writes it beside the member's kind.</summary>
        public string MaterialDescription { get; set; }
    }

    /// <summary>
    /// A line of nails that fastens a decking row to a member under it (FloorFastenerHelper adds
    /// them to the decking row), in the output frame and unit: from its start to its end, at the
    /// height the nails are driven from, one nail each NailSpacing.
    /// </summary>
    public class NailingLineObj
    {
        public float NailLineStartX { get; set; }

        public float NailLineStartY { get; set; }

        public float NailLineStartZ { get; set; }

        public float NailLineEndX { get; set; }

        public float NailLineEndY { get; set; }

        public float NailLineEndZ { get; set; }

        public float NailSpacing { get; set; }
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

    }
}
