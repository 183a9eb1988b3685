using System.Drawing;

namespace Daldaren.Shared.DrawingPrimitives
{
    public abstract partial class Primitive
    {
        /// <summary>
        /// Draws an arc of the ellipse in the box (angles in degrees, clockwise on screen); an empty
        /// box or sweep draws nothing (GDI+ refuses a box of no width or height).
        /// </summary>
        public static void DrawArc(Graphics grfx, Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            if (grfx == null || pen == null || width <= 0 || height <= 0 || sweepAngle == 0)
                return;
            grfx.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
        }
    }
}
