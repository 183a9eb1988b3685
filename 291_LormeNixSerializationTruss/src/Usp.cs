/*
 * Declares two sealed data classes for bevel geometry. Bevel holds one bevel's line segment,
 * angles, end offsets, the lines LineA and LineB, and board thickness. BevelsInfo places a bevel
 * by chord type, face and end, with its angles, location points and a MitreLong part. Each class
 * has an empty constructor and a constructor that assigns every argument to its property without
 * checks.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Bevel
    {
        public BevelType? BevelType { get; set; }
        /// <summary>
        /// BevelLineSeg keeps the caller's array with no check on its length, so later changes to
        /// that array show here.
        /// </summary>
        public Point2D[] BevelLineSeg { get; set; }
        public float? BevelAngle { get; set; }
        public float? EndAngle1 { get; set; }
        public float? EndAngle2 { get; set; }
        public float? EndOffset1 { get; set; }
        public float? EndOffset2 { get; set; }
        public Line LineA { get; set; }
        public Line LineB { get; set; }
        public float? BoardThickness { get; set; }
        public bool? OnLeftEnd { get; set; }
        public Bevel()
        { }

        /// <summary>
        /// Parameters run in declaration order and include runs of four float? angles and offsets.
        /// A positional call can swap EndAngle1 and EndAngle2, or the two offsets, without a
        /// compile error.
        /// </summary>
        public Bevel(BevelType? bevelType, Point2D[] bevelLineSeg, float? bevelAngle, float? endAngle1,
                float? endAngle2, float? endOffset1, float? endOffset2, Line lineA, Line lineB, float? boardThickness,
                bool? onLeftEnd)
        {
            this.BevelType = bevelType;
            this.BevelLineSeg = bevelLineSeg;
            this.BevelAngle = bevelAngle;
            this.EndAngle1 = endAngle1;
            this.EndAngle2 = endAngle2;
            this.EndOffset1 = endOffset1;
            this.EndOffset2 = endOffset2;
            this.LineA = lineA;
            this.LineB = lineB;
            this.BoardThickness = boardThickness;
            this.OnLeftEnd = onLeftEnd;
        }
    }

    public sealed class BevelsInfo
    {
        public MitreChordType? ChordType { get; set; }
        public BevelType? BevelType { get; set; }
        public MitreFace2? MitreFace { get; set; }
        /// <summary>
        /// WhichEnd is a plain int?, while Bevel uses a separate bool? OnLeftEnd; nothing converts
        /// between the two.
        /// </summary>
        public int? WhichEnd { get; set; }
        public Point2D LocationPoint { get; set; }
        public float? Angle { get; set; }
        public float? FrontAngle { get; set; }
        public float? BackAngle { get; set; }
        /// <summary>
        /// HasLongBevel and LongBevel are set independently, so LongBevel can be non-null while
        /// HasLongBevel is false or null.
        /// </summary>
        public bool? HasLongBevel { get; set; }
        public Point2D StartPointLoc { get; set; }
        public Point2D EndPointLoc { get; set; }
        public MitreLong LongBevel { get; set; }

        public BevelsInfo()
        { }

        public BevelsInfo(MitreChordType? chordType, BevelType? bevelType, MitreFace2? mitreFace, int? whichEnd, Point2D locationPoint,
                float? angle, float? frontAngle, float? backAngle, bool? hasLongBevel, Point2D startPointLoc, Point2D endPointLoc, MitreLong longBevel)
        {
            this.ChordType = chordType;
            this.BevelType = bevelType;
            this.MitreFace = mitreFace;
            this.WhichEnd = whichEnd;
            this.LocationPoint = locationPoint;
            this.Angle = angle;
            this.FrontAngle = frontAngle;
            this.BackAngle = backAngle;
            this.HasLongBevel = hasLongBevel;
            this.StartPointLoc = startPointLoc;
            this.EndPointLoc = endPointLoc;
            this.LongBevel = longBevel;
        }
    }
}
