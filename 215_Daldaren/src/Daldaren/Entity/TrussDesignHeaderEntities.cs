using System;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.FabricatedItems;

// What part 204's truss header (a detail truss in a wall) reads of its design entities: a member's
// reference segment, the design's symmetry line, and the loads its chords carry in elevation.
namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        /// <summary>
        /// The member's reference line (its centre line, else its first line) as far as the
        /// member's outline reaches along it, in structure coordinates (moved by the truss's offset
        /// and its cap's); null for a member with no line or no outline.
        /// </summary>
        public LineSeg ReferenceSegment
        {
            get
            {
                IMLine mline = Member?.MLine?.FirstOrDefault(l => l.Where == LineLocn.Center) ?? Member?.MLine?.FirstOrDefault();
                var polygon = Member?.Polygon;
                if (mline?.Line == null || polygon == null || polygon.Count == 0)
                    return null;
                float a = mline.Line.A, b = mline.Line.B, c = mline.Line.C;
                float norm = a * a + b * b;
                if (norm <= 0f)
                    return null;
                // The foot of the line nearest the origin, and the line's direction.
                float px = -a * c / norm, py = -b * c / norm;
                float length = (float)Math.Sqrt(norm);
                float dx = b / length, dy = -a / length;
                float min = float.MaxValue, max = float.MinValue;
                foreach (var point in polygon)
                {
                    float t = (point.X - px) * dx + (point.Y - py) * dy;
                    min = Math.Min(min, t);
                    max = Math.Max(max, t);
                }
                FPoint offset = ParentTrussProfile == null ? new FPoint(0, 0) : ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset;
                return new LineSeg(new FPoint(px + dx * min + offset.X, py + dy * min + offset.Y),
                                   new FPoint(px + dx * max + offset.X, py + dy * max + offset.Y));
            }
        }
    }

    /// <summary>
    /// The vertical line a truss design is symmetric about, through the middle of the truss's
    /// profile, as an entity of its truss (drawn in the full elevation only).
    /// </summary>
    [Serializable]
    public class TrussDesignSymmetryLine : EntityBase
    {
        public TrussDesignSymmetryLine(ITrussProfile parentTrussProfile)
        {
            ParentTrussProfile = parentTrussProfile;
            ResetSymmetryLineLocation();
        }

        public override string EntityName => nameof(TrussDesignSymmetryLine);

        public override string EntityTypeName => nameof(TrussDesignSymmetryLine);

        public ITrussProfile ParentTrussProfile { get; }

        /// <summary>The line, from the bottom to the top of the profile, in structure coordinates.</summary>
        public LineSeg Location { get; private set; }

        /// <summary>
        /// Puts the line back through the middle of the profile's extents (which already stand in
        /// structure coordinates), after the truss or its frame moved.
        /// </summary>
        public void ResetSymmetryLineLocation()
        {
            FRect extents = ParentTrussProfile?.ProfileExtents;
            if (extents == null)
            {
                Location = null;
                return;
            }
            float x = (extents.Left + extents.Right) / 2f;
            Location = new LineSeg(new FPoint(x, Math.Min(extents.Top, extents.Bottom)), new FPoint(x, Math.Max(extents.Top, extents.Bottom)));
        }
    }

    /// <summary>
    /// A chord of a detail truss as the support of loads put on it in its elevation: the band of
    /// the truss's profile, loads sitting at the chord's face (the top of the profile for the top
    /// chord, its bottom for the bottom chord), taken straight down only.
    /// </summary>
    [Serializable]
    public abstract class DetailTrussChordLoadSupport : ILineLoadSupport, IPointLoadSupport
    {
        protected DetailTrussChordLoadSupport(ITrussProfile truss)
        {
            Truss = truss;
        }

        public ITrussProfile Truss { get; }

        public abstract ChordTypes ApplicationLocation { get; }

        public abstract int ID { get; }

        protected abstract string ChordName { get; }

        private FRect Extents => Truss?.ProfileExtents;

        /// <summary>The height a load takes on the chord: the profile's top or bottom.</summary>
        public float DefaultHeight
        {
            get
            {
                FRect extents = Extents;
                if (extents == null)
                    return 0f;
                return ApplicationLocation == ChordTypes.bottom ? Math.Min(extents.Top, extents.Bottom) : Math.Max(extents.Top, extents.Bottom);
            }
        }

        public bool CanBeMerged(out float lowerHeightResult)
        {
            lowerHeightResult = DefaultHeight;
            return false;
        }

        /// <summary>The chord's height; with checkBoundary, 0 for a location beyond the truss's ends.</summary>
        public float GetLoadZValue(FPoint location2D, bool checkBoundary)
        {
            FRect extents = Extents;
            if (checkBoundary && (extents == null || location2D == null
                || location2D.X < Math.Min(extents.Left, extents.Right) - Daldaren.Shared.Units.ToleranceDistance
                || location2D.X > Math.Max(extents.Left, extents.Right) + Daldaren.Shared.Units.ToleranceDistance))
                return 0f;
            return DefaultHeight;
        }

        public SupportingObjectCategories GetSupportingObjectCategory => SupportingObjectCategories.Parts;

        public string SupportName => (Truss?.EntityName ?? string.Empty) + " " + ChordName;

        /// <summary>The truss's profile extents.</summary>
        public PolygonN Polygon
        {
            get
            {
                FRect extents = Extents;
                if (extents == null)
                    return null;
                return new PolygonN(new FPoint(extents.Left, extents.Bottom), new FPoint(extents.Right, extents.Bottom),
                                    new FPoint(extents.Right, extents.Top), new FPoint(extents.Left, extents.Top));
            }
        }

        public IAllowLoad SupportingEntity => Truss as IAllowLoad;

        public float DisplayOrderValue => DefaultHeight;

        public bool SupportsLoadOrientation(LoadOrientations loadOrientation)
        {
            return loadOrientation == LoadOrientations.Vertical;
        }
    }

    /// <summary>The top chord of a detail truss as a load support.</summary>
    [Serializable]
    public class DetailTrussTopChordLoadSupport : DetailTrussChordLoadSupport
    {
        public DetailTrussTopChordLoadSupport(ITrussProfile truss) : base(truss)
        {
        }

        public override ChordTypes ApplicationLocation => ChordTypes.top;

        public override int ID => 0;

        protected override string ChordName => "Top Chord";
    }

    /// <summary>The bottom chord of a detail truss as a load support.</summary>
    [Serializable]
    public class DetailTrussBottomChordLoadSupport : DetailTrussChordLoadSupport
    {
        public DetailTrussBottomChordLoadSupport(ITrussProfile truss) : base(truss)
        {
        }

        public override ChordTypes ApplicationLocation => ChordTypes.bottom;

        public override int ID => 1;

        protected override string ChordName => "Bottom Chord";
    }
}
