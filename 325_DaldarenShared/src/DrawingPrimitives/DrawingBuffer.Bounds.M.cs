using System.Drawing;

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        /// <summary>
        /// The world rectangle the buffer's primitives cover (empty for none), as its primitive
        /// list gives it (part 204 centres a gang box on its object block's drawing).
        /// </summary>
        public RectangleF WorldBounds
        {
            get { return Primitives.WorldBounds; }
        }
    }
}
