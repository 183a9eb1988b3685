using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Daldaren.Shared.DrawingPrimitives
{
    // What part 266's plan picture calls of the drawing buffers and primitives.
    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// The primitives of the type, those inside groups included.
        /// </summary>
        public IEnumerable<T> GetAllPrimitivesOfType<T>() where T : Primitive
        {
            return GetAllPrimitivesOfType(typeof(T), true).Cast<T>();
        }

        /// <summary>
        /// The bounds of the primitives that the checker shows (of all when there is none), as a
        /// drawing buffer's (part 186's truss report sizes its fonts by them).
        /// </summary>
        public RectangleF GetWorldBounds(VisibilityChecker visibilityChecker, DrawingInfo.VisibilityModifiers modifiers = DrawingInfo.VisibilityModifiers.None)
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (Primitive primitive in this)
            {
                if (!primitive.HasBounds || (visibilityChecker != null && !visibilityChecker.IsVisible(primitive, modifiers)))
                    continue;
                RectangleF r = primitive.WorldBounds();
                bounds = bounds.IsEmpty ? r : RectangleF.Union(bounds, r);
            }
            return bounds;
        }
    }

    public partial class DrawingBuffer
    {
        /// <summary>
        /// The bounds of the primitives that the checker shows (of all when there is none).
        /// </summary>
        public RectangleF GetWorldBounds(VisibilityChecker visibilityChecker, DrawingInfo.VisibilityModifiers modifiers = DrawingInfo.VisibilityModifiers.None)
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (Primitive primitive in _primitives)
            {
                if (!primitive.HasBounds || (visibilityChecker != null && !visibilityChecker.IsVisible(primitive, modifiers)))
                    continue;
                RectangleF r = primitive.WorldBounds();
                bounds = bounds.IsEmpty ? r : RectangleF.Union(bounds, r);
            }
            return bounds;
        }

        public static implicit operator PrimitiveBuffer(DrawingBuffer buffer)
        {
            return buffer.Primitives;
        }
    }

    public abstract partial class Primitive
    {
        /// <summary>
        /// Whether the primitive is drawn faded (a level other than the current one).
        /// </summary>
        public bool Faded { get; set; }
    }
}
