/*
 * Exposes three rectangles from a grid view's layout: FixedLeft, FixedRight and ViewCaption. Each
 * is read from the wrapped DevExpress object on every access, and the wrapped object is also
 * available inside this assembly.
 */
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridViewRects
	{
		private GridViewRects _wrappedGridViewRects;
		internal GridViewRects WrappedGridViewRects => _wrappedGridViewRects;
		public LormeNixDevExGridViewRects(GridViewRects rects)
		{
			_wrappedGridViewRects = rects;
		}

		public Rectangle FixedLeft => _wrappedGridViewRects.FixedLeft;

		public Rectangle FixedRight => _wrappedGridViewRects.FixedRight;
		public Rectangle ViewCaption => _wrappedGridViewRects.ViewCaption;
	}
}
