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

        public LineSeg DimensionSegment { get; }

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
