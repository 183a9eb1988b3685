using System.Drawing;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Describes the prototype for drawing primitives.
	/// </summary>
	public interface IDrawingPrimitive
	{
		/// <summary>
		/// Invoked to draw the parts of the drawing primitive intersecting
		/// the specified graphics buffer.
		/// </summary>
		/// <param name="grfx"></param>
		void Draw(Graphics grfx);

		/// <summary>
		/// Fully scales and returns the bounds of the drawing primitive in its own
		/// coordinate system at native scale.
		/// </summary>
		/// <returns></returns>
		RectangleF GetPrimitiveBounds();
	}
}
