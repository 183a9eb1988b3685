using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The part of a nailing region a line's support lies in: the field, or one of its edges.
    /// The upper-case names are the region's own; the others are the wall nailing regions' names.
    /// </summary>
    public enum NailingSupportRegionType
    {
        DEFAULT,
        FIELD,
        TOP,
        BOTTOM,
        LEFT_VERT,
        RIGHT_VERT,
    }

    /// <summary>
    /// What a nailing line was made for: one member, or a region the user drew.
    /// </summary>
    public enum NailingLineRegionType
    {
        SingleMember,
        ManualRegion
    }

    /// <summary>
    /// Where a sheet's nailing line runs: round the sheet's edge, inside it, or outside the wall.
    /// </summary>
    public enum NailingLineLocation
    {
        Perimeter,
        Internal,
        OutboardOfWall
    }

    /// <summary>
    /// The fastening of one nailing line (the settings of NailingFastening, with where the line
    /// runs, which way, and whether its fasteners are loose or none).
    /// </summary>
    [Serializable]
    public class NailingLineProperties
    {
        public NailingLineProperties()
        {
            DesiredRowCount = 1;
            NailingLineDirection = LineSeg.Direction.LeftBelowToRightAbove;
        }

        public NailingLineProperties(NailingLineProperties source)
        {
            FastenerMaterial = source.FastenerMaterial;
            FastenerMaterialIsNone = source.FastenerMaterialIsNone;
            MaxNailSpacing = source.MaxNailSpacing;
            DesiredRowCount = source.DesiredRowCount;
            RowSpacing = source.RowSpacing;
            StaggerRows = source.StaggerRows;
            FastenerEndGap = source.FastenerEndGap;
            NailingLineLocation = source.NailingLineLocation;
            NailingLineDirection = source.NailingLineDirection;
            LooseFasteners = source.LooseFasteners;
        }

        public NonDesignMaterialSelection FastenerMaterial { get; set; }

        public bool FastenerMaterialIsNone { get; set; }

        public float MaxNailSpacing { get; set; }

        public int DesiredRowCount { get; set; }

        public float RowSpacing { get; set; }

        public bool StaggerRows { get; set; }

        public float FastenerEndGap { get; set; }

        public NailingLineLocation NailingLineLocation { get; set; }

        public LineSeg.Direction NailingLineDirection { get; set; }

        public bool LooseFasteners { get; set; }

        /// <summary>
        /// Takes the region's fastening for the part of it the line's support lies in (its field
        /// fastening for the field, its edge fastening for an edge); DEFAULT leaves the line as it is.
        /// </summary>
        public void SetPropertiesFromRegionProps(NailingSupportRegionType supportRegionType, NailingRegionProperties regionProperties)
        {
            if (regionProperties == null || supportRegionType == NailingSupportRegionType.DEFAULT)
            {
                return;
            }
            NailingFastening fastening = supportRegionType == NailingSupportRegionType.FIELD ? regionProperties.FieldFastening : regionProperties.EdgeFastening;
            FastenerMaterial = fastening.FastenerMaterial;
            FastenerMaterialIsNone = fastening.FastenerMaterial == null;
            MaxNailSpacing = fastening.MaxNailSpacing;
            DesiredRowCount = fastening.DesiredRowCount;
            RowSpacing = fastening.RowSpacing;
            StaggerRows = fastening.StaggerRows;
            FastenerEndGap = fastening.FastenerEndGap;
        }
    }

    /// <summary>
    /// A line of fasteners on a sheet: along its centre line, over the strip of the member that
    /// supports it, in rows across it; its fasteners are spread evenly between the end gaps no
    /// further apart than the most spacing. A line of a wall that starts at its right end keeps
    /// the mirror line its polygons are read across.
    /// </summary>
    [Serializable]
    public class NailingLine
    {
        private LineSeg centerLine;
        private PolygonN nailingSupportRegion;
        private LineEq mirrorLine;
        private List<LineSeg> nailingLineSegs = new List<LineSeg>();

        public NailingLine(LineSeg centerLine, PolygonN nailingSupportRegion, NailingLineProperties properties, bool isTemporarySheathingNailer,
            NailingLineRegionType regionType, PolygonN manualRegionPolygon, PolygonN memberPolygon, MemberType memberType)
        {
            this.centerLine = new LineSeg(centerLine);
            this.nailingSupportRegion = nailingSupportRegion;
            Properties = properties;
            IsTemporarySheathingNailer = isTemporarySheathingNailer;
            NailingLineRegionType = regionType;
            ManualRegionPolygon = manualRegionPolygon;
            MemberPolygon = memberPolygon;
            MemberType = memberType;
            SetRows(properties.DesiredRowCount);
        }

        /// <summary>A copy along its own line and support, with its own settings.</summary>
        public NailingLine(NailingLine source)
            : this(source.centerLine, source.nailingSupportRegion, new NailingLineProperties(source.Properties), source.IsTemporarySheathingNailer,
                  source.NailingLineRegionType, source.ManualRegionPolygon, source.MemberPolygon, source.MemberType)
        {
            mirrorLine = source.mirrorLine;
            StaggerSeamLine = source.StaggerSeamLine;
            IsPartnerOfStaggeredSeamLine = source.IsPartnerOfStaggeredSeamLine;
        }

        public NailingLineProperties Properties { get; }

        public LineSeg CenterLine
        {
            get { return centerLine; }
        }

        public PolygonN NailingSupportRegion
        {
            get { return nailingSupportRegion; }
        }

        /// <summary>The support region as the wall's elevation reads it (mirrored for a wall that
        /// starts at its right end).</summary>
        public PolygonN NailingSupportRegionInWallDirection
        {
            get { return mirrorLine == null || nailingSupportRegion == null ? nailingSupportRegion : Mirror(nailingSupportRegion, mirrorLine); }
        }

        public bool IsTemporarySheathingNailer { get; }

        public NailingLineRegionType NailingLineRegionType { get; }

        public PolygonN ManualRegionPolygon { get; }

        public PolygonN MemberPolygon { get; }

        public MemberType MemberType { get; }

        public bool StaggerSeamLine { get; set; }

        public bool IsPartnerOfStaggeredSeamLine { get; set; }

        /// <summary>The rows of fasteners, each a copy of the centre line.</summary>
        public List<LineSeg> NailingLineSegs
        {
            get { return nailingLineSegs; }
        }

        public int RowCount
        {
            get { return nailingLineSegs.Count; }
        }

        /// <summary>A line with a support, long enough to keep its end gaps.</summary>
        public bool ValidForNailing
        {
            get { return nailingSupportRegion != null && centerLine.Length() > 2f * Properties.FastenerEndGap + Units.ToleranceDistance; }
        }

        /// <summary>
        /// The spacing of the fasteners along a row: the length between the end gaps in the fewest
        /// equal spaces no longer than the most spacing (0 for a line that takes no fasteners).
        /// </summary>
        public float CalculatedSpacing
        {
            get
            {
                int spaces = SpaceCount();
                return spaces == 0 ? 0f : NailedLength() / spaces;
            }
        }

        /// <summary>The fasteners of all rows (none for a line without a fastener).</summary>
        public int FastenerCount
        {
            get
            {
                if (!ValidForNailing || Properties.FastenerMaterialIsNone || Properties.MaxNailSpacing <= 0f)
                {
                    return 0;
                }
                return (SpaceCount() + 1) * RowCount;
            }
        }

        /// <summary>Turns the line to run the given way, and its rows with it.</summary>
        public void UpdateNailingLineDirection(LineSeg.Direction direction)
        {
            Properties.NailingLineDirection = direction;
            centerLine.SetDirection(direction);
            SetRows(RowCount == 0 ? Properties.DesiredRowCount : RowCount);
        }

        /// <summary>
        /// Sets out the rows: the given number of copies of the centre line, the row spacing
        /// apart and centred on it (at least one).
        /// </summary>
        public void SetRows(int rowCount)
        {
            int rows = Math.Max(1, rowCount);
            nailingLineSegs = new List<LineSeg>();
            FPoint start = centerLine.StartPoint, end = centerLine.EndPoint;
            float length = centerLine.Length();
            FPoint normal = length > 0f ? new FPoint(-(end.Y - start.Y) / length, (end.X - start.X) / length) : new FPoint(0f, 0f);
            for (int i = 0; i < rows; i++)
            {
                float offset = (i - (rows - 1) / 2f) * Properties.RowSpacing;
                nailingLineSegs.Add(new LineSeg(start + normal * offset, end + normal * offset));
            }
        }

        public void SetPolygonMirrorLine(LineEq mirror)
        {
            mirrorLine = mirror;
        }

        /// <summary>
        /// Adds the line's rows of fasteners to the wall's elevation drawing: an open polyline
        /// along each row, switched and coloured by the mask (a line that takes no fasteners adds
        /// nothing).
        /// </summary>
        public void AddElevationPrimitives(GroupPrimitive gp, Mask switchMask)
        {
            if (gp == null || !ValidForNailing)
            {
                return;
            }
            foreach (LineSeg row in nailingLineSegs)
            {
                PolyLine rowLine = new PolyLine(switchMask, new[] { row.StartPoint, row.EndPoint }, false);
                rowLine.ColorMask = switchMask;
                gp.Primitives.Add(rowLine);
            }
        }

        /// <summary>Whether the line's polygons are read across a mirror line, and which.</summary>
        public bool MirrorPolygons(out LineEq mirror)
        {
            mirror = mirrorLine;
            return mirrorLine != null;
        }

        /// <summary>
        /// Moves the line to the given piece of itself: its rows and its support cut to the
        /// piece's length.
        /// </summary>
        public void SetCenterLine(LineSeg piece)
        {
            if (nailingSupportRegion != null)
            {
                nailingSupportRegion = CutAcross(nailingSupportRegion, piece) ?? nailingSupportRegion;
            }
            centerLine = new LineSeg(piece);
            SetRows(RowCount);
        }

        private float NailedLength()
        {
            return Math.Max(0f, centerLine.Length() - 2f * Properties.FastenerEndGap);
        }

        private int SpaceCount()
        {
            if (Properties.MaxNailSpacing <= 0f || !ValidForNailing)
            {
                return 0;
            }
            return Math.Max(1, (int)Math.Ceiling(NailedLength() / Properties.MaxNailSpacing - Units.ToleranceDistance));
        }

        /// <summary>The polygon cut across at each end of the piece (it keeps the band between).</summary>
        internal static PolygonN CutAcross(PolygonN polygon, LineSeg piece)
        {
            FPoint start = piece.StartPoint, end = piece.EndPoint;
            float length = piece.Length();
            if (length <= 0f)
            {
                return null;
            }
            FPoint along = new FPoint((end.X - start.X) / length, (end.Y - start.Y) / length);
            FPoint across = new FPoint(-along.Y, along.X);
            float reach = 1.0e4f;
            PolygonN band = new PolygonN(new[] { start + across * reach, start - across * reach, end - across * reach, end + across * reach });
            PolygonN cut = polygon.ClipConvexToConvex(band);
            return cut != null && cut.NumPoints >= 3 ? cut : null;
        }

        internal static PolygonN Mirror(PolygonN polygon, LineEq mirror)
        {
            float norm = mirror.A * mirror.A + mirror.B * mirror.B;
            FPoint[] points = new FPoint[polygon.NumPoints];
            for (int i = 0; i < points.Length; i++)
            {
                FPoint p = polygon[i];
                float d = norm > 0f ? (mirror.A * p.X + mirror.B * p.Y + mirror.C) / norm : 0f;
                points[i] = new FPoint(p.X - 2f * mirror.A * d, p.Y - 2f * mirror.B * d);
            }
            return new PolygonN(points);
        }
    }

    /// <summary>
    /// The nailing lines of a sheet or a wall; a line is held once.
    /// </summary>
    [Serializable]
    public class NailingLineCollection : IEnumerable<NailingLine>
    {
        private readonly List<NailingLine> lines = new List<NailingLine>();

        public int Count
        {
            get { return lines.Count; }
        }

        public NailingLine this[int index]
        {
            get { return lines[index]; }
        }

        public void Add(NailingLine line)
        {
            lines.Add(line);
        }

        /// <summary>Adds the line unless the collection holds it; whether it was added.</summary>
        public bool TryAdd(NailingLine line)
        {
            if (line == null || lines.Contains(line))
            {
                return false;
            }
            lines.Add(line);
            return true;
        }

        public void AddRange(IEnumerable<NailingLine> source)
        {
            if (source != null)
            {
                lines.AddRange(source);
            }
        }

        public bool Remove(NailingLine line)
        {
            return lines.Remove(line);
        }

        public void Clear()
        {
            lines.Clear();
        }

        public IEnumerator<NailingLine> GetEnumerator()
        {
            return lines.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
