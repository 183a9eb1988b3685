using DevExpress.Utils.Drawing;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Draws through a wrapped library painter; each overload unwraps its argument.
	/// </summary>
	public class LormeNixDevExObjectPainter
	{
		private ObjectPainter _wrappedPainter;
		public LormeNixDevExObjectPainter(ObjectPainter painter)
		{
			_wrappedPainter = painter;
		}


		//
		// Summary:
		//     Draws object of painter type depending upon specified Info.
		public void DrawObject(LormeNixDevExGridGroupRowInfo e)
		{
			_wrappedPainter.DrawObject(e.WrappedGridGroupRowInfo);
		}

		//
		// Summary:
		//     Draws object of painter type depending upon specified info.
		public void DrawObject(LormeNixDevExGridColumnInfoArgs e)
		{
			_wrappedPainter.DrawObject(e.WrappedArgs);
		}

		//
		// Summary:
		//     Draws an object with the specified painter and info.
		//
		// Parameters:
		//   cache:
		//     The graphics cache.
		//
		//   painter:
		//     The painter.
		//
		//   e:
		//     The info.
		public static void DrawObject(LormeNixDevExGraphicsCache cache, LormeNixDevExObjectPainter painter, LormeNixDevExObjectInfoArgs e)
		{
			// The static overload draws with an explicit graphics cache and needs no painter
			// instance of its own.
			ObjectPainter.DrawObject(cache.WrappedGraphicsCache, painter._wrappedPainter, e.WrappedArgs);
		}
	}
}
