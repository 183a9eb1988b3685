using System.Collections.Generic;
using System.Drawing;
using System.Linq;

// What part 324's scalable text best fit (ScalableTextDrawingModifications) reads of the drawing
// layer: a buffer's primitives of a type, the bounds of what a view shows, and the viewed
// entity's name in the view details (written from its calls; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// The primitives of the type (or derived from it), those inside groups too when recursive.
        /// </summary>
        public IEnumerable<T> GetAllPrimitivesOfType<T>(bool recursive) where T : Primitive
        {
            return GetAllPrimitivesOfType(typeof(T), recursive).Cast<T>();
        }
    }

    public static class BoundsUtilities
    {
        /// <summary>
        /// The world bounds of a view's primitives that the checker shows (the members of groups
        /// included), as a drawing's; empty when none has bounds.
        /// </summary>
        public static void MasterViewWorldBounds(PrimitiveBuffer primitives, VisibilityChecker visibilityChecker, out RectangleF bounds)
        {
            bounds = RectangleF.Empty;
            DrawingBuffer.CalculateWorldBounds(primitives, visibilityChecker, DrawingInfo.VisibilityModifiers.None, true, ref bounds);
        }
    }
}

namespace Daldaren.Shared
{
    public partial class ViewDetails
    {
        /// <summary>
        /// The viewed entity's name.
        /// </summary>
        public string ObjectName { get; set; }
    }
}
