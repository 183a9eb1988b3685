using System;
using System.Collections.Generic;

// The members of the drawing buffers, groups and vectors that part 190's entities and input call
// (written from their callers; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        public void Add(Primitive primitive)
        {
            Primitives.Add(primitive);
        }

        public void AddRange(IEnumerable<Primitive> primitives)
        {
            Primitives.AddRange(primitives);
        }
    }

    public partial class PrimitiveBuffer
    {
        public void AddRange(IEnumerable<Primitive> primitives)
        {
            foreach (Primitive primitive in primitives)
                Add(primitive);
        }
    }

    public partial class GroupPrimitive
    {
        /// <summary>
        /// An empty group of the entity with the given identity.
        /// </summary>
        public GroupPrimitive(Guid id)
            : this(string.Empty, id, VisibilityCheckType.SimpleTest)
        {
        }

        /// <summary>
        /// Sets the group's mask to the switches of all its primitives.
        /// </summary>
        public void SetMaskFromPrimitives()
        {
            Mask mask = Mask.Zero;
            foreach (Primitive primitive in Primitives)
                mask = mask | primitive.Mask;
            Mask = mask;
        }
    }
}

namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>
        /// The switches both masks have.
        /// </summary>
        public static Mask operator &(Mask a, Mask b)
        {
            return Combine(a, b, (x, y) => x & y);
        }
    }

    public partial struct Vector2DStruct
    {
        /// <summary>
        /// No value (both coordinates NaN).
        /// </summary>
        public static readonly Vector2DStruct Empty = new Vector2DStruct(float.NaN, float.NaN);

        /// <summary>
        /// Multiplies the vector by the factor.
        /// </summary>
        public void Scale(float factor)
        {
            X *= factor;
            Y *= factor;
        }
    }
}

namespace Daldaren.DisplayProperties
{
    /// <summary>
    /// How a spline is input.
    /// </summary>
    public enum SplineInputMethod
    {
        ThreePoints,
        FourPoints,
        BezierSpline
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How an arc is input.
    /// </summary>
    public enum ArcInputMethod
    {
        StartEndMidpoint,
        CenterStartEnd,
        RadiusStartEnd,
        RadiusStartSweep,
        StartAngleSweepAngle,
        BulgeDistance,
        StartPointBulgePointEndPoint,
        StartPointCenterPointDistance
    }

    /// <summary>
    /// The options of an arc's input (flags).
    /// </summary>
    [Flags]
    public enum ArcInputOptions
    {
        None = 0,
        ApplyOffsetFromSegment = 1,
        RepeatCommand = 2,
        SetArcLength = 4
    }

    /// <summary>
    /// How an arc is cut into segments: by their length, or by the distance between their points.
    /// </summary>
    public enum ArcSegmentAllocationType
    {
        LengthBased,
        DistanceBetweenPoints
    }
}
