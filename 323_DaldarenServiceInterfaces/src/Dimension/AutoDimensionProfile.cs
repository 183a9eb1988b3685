using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The automatic dimensions an entity lays out (parts 087 and 204 make them, 186 and 196 read them;
// moved down from part 196 so that IAutoDimensionable can hand them out).
namespace Daldaren.ServiceInterfaces.AutoDimension
{
    /// <summary>
    /// The direction a dimension is read in.
    /// </summary>
    public enum AutoDimensionOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// One automatic dimension: the measured segment, its direction, its nesting level (negative on
    /// the near side), whether it is the outermost, and the masks its line and text are drawn in.
    /// </summary>
    [Serializable]
    public class AutoDimensionSegment
    {
        public AutoDimensionSegment(FPoint start, FPoint end, AutoDimensionOrientation orientation, int nestLevel, bool isOutermost, Mask lineMask, Mask textMask)
        {
            DimensionSegment = new LineSeg(start, end);
            Orientation = orientation;
            NestLevel = nestLevel;
            IsOutermost = isOutermost;
            LineMask = lineMask;
            TextMask = textMask;
        }

        /// <summary>
        /// A dimension at a nesting level only (part 204's headers measure their overall size so):
        /// not the outermost, drawn in no masks of its own.
        /// </summary>
        public AutoDimensionSegment(FPoint start, FPoint end, AutoDimensionOrientation orientation, int nestLevel)
            : this(start, end, orientation, nestLevel, false, default(Mask), default(Mask))
        {
        }

        /// <summary>
        /// A wall's dimension (part 204): besides the above, whether it measures part of a run, how its
        /// value is written, whether its text is centred and highlighted, the point its text hangs from
        /// and the text when the wall gives them, what it measures, its masks (none unless given), and
        /// whether it takes in the dimensions beside it and drops its line.
        /// </summary>
        public AutoDimensionSegment(FPoint start, FPoint end, AutoDimensionOrientation orientation, int nestLevel, bool isPartial,
            DimensionFormat format, bool autoCenter = false, bool isHighlighted = false, FPoint anchorPoint = null, string dimensionText = null,
            DimensionPurpose purpose = DimensionPurpose.Unknown, Mask lineMask = default(Mask), Mask textMask = default(Mask),
            bool consumeLaterals = false, bool dropLine = true)
            : this(start, end, orientation, nestLevel, false, lineMask, textMask)
        {
            IsPartial = isPartial;
            Format = format;
            AutoCenter = autoCenter;
            IsHighlighted = isHighlighted;
            AnchorPoint = anchorPoint;
            Text = dimensionText;
            Purpose = purpose;
            ConsumeLaterals = consumeLaterals;
            DropLine = dropLine;
        }

        public AutoDimensionSegment(FPoint start, FPoint end, AutoDimensionOrientation orientation, int nestLevel, bool isPartial,
            DimensionFormat format, bool autoCenter, bool isHighlighted, DimensionPurpose purpose, Mask lineMask = default(Mask), Mask textMask = default(Mask))
            : this(start, end, orientation, nestLevel, isPartial, format, autoCenter, isHighlighted, null, null, purpose, lineMask, textMask)
        {
        }

        public AutoDimensionSegment(FPoint start, FPoint end, AutoDimensionOrientation orientation, int nestLevel, bool isPartial,
            DimensionFormat format, bool autoCenter, bool isHighlighted, Mask lineMask, Mask textMask)
            : this(start, end, orientation, nestLevel, isPartial, format, autoCenter, isHighlighted, null, null, DimensionPurpose.Unknown, lineMask, textMask)
        {
        }

        public LineSeg DimensionSegment { get; private set; }

        /// <summary>Where the dimension starts; setting it moves its start, its end staying (part 204's wall lines its partial dimensions up).</summary>
        public FPoint StartPoint
        {
            get { return DimensionSegment.StartPoint; }
            set { DimensionSegment = new LineSeg(value, DimensionSegment.EndPoint); }
        }

        public bool IsPartial { get; }

        public DimensionFormat Format { get; }

        public bool AutoCenter { get; }

        public bool IsHighlighted { get; }

        public FPoint AnchorPoint { get; }

        public string Text { get; }

        public DimensionPurpose Purpose { get; }

        public bool ConsumeLaterals { get; }

        public bool DropLine { get; } = true;

        public AutoDimensionOrientation Orientation { get; }

        public int NestLevel { get; }

        public bool IsOutermost { get; }

        public Mask LineMask { get; }

        public Mask TextMask { get; }
    }

    /// <summary>
    /// The outline an entity's automatic dimensions are laid out around, with the dimension
    /// properties they are drawn with, the offsets from each side of the outline and the dimensions.
    /// </summary>
    [Serializable]
    public class AutoDimensionProfile : IEnumerable<AutoDimensionSegment>
    {
        private readonly IDimensionProperties dimensionProperties;
        private readonly float leftOffset;
        private readonly float rightOffset;
        private readonly float topOffset;
        private readonly float bottomOffset;
        private readonly List<AutoDimensionSegment> segments = new List<AutoDimensionSegment>();

        public AutoDimensionProfile(IDimensionProperties dimensionProperties, float leftOffset, float rightOffset, float topOffset, float bottomOffset)
        {
            this.dimensionProperties = dimensionProperties;
            this.leftOffset = leftOffset;
            this.rightOffset = rightOffset;
            this.topOffset = topOffset;
            this.bottomOffset = bottomOffset;
        }

        /// <summary>
        /// The bounds of the dimensioned outline.
        /// </summary>
        public RectangleF ProfileBounds { get; set; }

        public void Add(AutoDimensionSegment segment)
        {
            segments.Add(segment);
        }

        /// <summary>
        /// Adds the segment unless the profile already holds one of the same orientation and nest
        /// level between the same two points (either way round, within tolerance), so chains that
        /// share points do not dimension a stretch twice. True when it was added.
        /// </summary>
        public bool AddUnique(AutoDimensionSegment segment)
        {
            foreach (AutoDimensionSegment existing in segments)
            {
                if (existing.Orientation == segment.Orientation && existing.NestLevel == segment.NestLevel
                    && SameEnds(existing.DimensionSegment, segment.DimensionSegment))
                {
                    return false;
                }
            }
            segments.Add(segment);
            return true;
        }

        private static bool SameEnds(LineSeg first, LineSeg second)
        {
            if (first == null || second == null)
                return first == second;
            float tolerance = Daldaren.Shared.Units.ToleranceDistance;
            return (first.StartPoint.Distance(second.StartPoint) <= tolerance && first.EndPoint.Distance(second.EndPoint) <= tolerance)
                || (first.StartPoint.Distance(second.EndPoint) <= tolerance && first.EndPoint.Distance(second.StartPoint) <= tolerance);
        }

        public IEnumerator<AutoDimensionSegment> GetEnumerator()
        {
            return segments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The dimension settings other entities read (auto dimension profiles).
    /// </summary>
    public interface IDimensionProperties
    {
    }
}
