// Stand-in for the drawing types of WPF's PresentationCore (Mono has no WPF): DrawingVisual,
// DrawingContext, DrawingGroup, Geometry and RectangleGeometry with the members that the frame
// image renderer (part 090) calls, so that its entry point loads under Mono and its other output
// modes run. No drawing is made under Mono: opening a visual for drawing is refused.
using System.Windows;

namespace System.Windows.Media
{
	public class DrawingVisual
	{
		public DrawingGroup Drawing { get; private set; }

		public DrawingContext RenderOpen()
		{
			throw new NotSupportedException("WPF drawing does not run under Mono.");
		}
	}

	public abstract class DrawingContext : IDisposable
	{
		public abstract void PushClip(Geometry clipGeometry);

		public abstract void Pop();

		public abstract void Close();

		void IDisposable.Dispose()
		{
			Close();
		}
	}

	public sealed class DrawingGroup : Drawing
	{
	}

	public abstract class Geometry
	{
	}

	public sealed class RectangleGeometry : Geometry
	{
		public RectangleGeometry(Rect rect)
		{
			Rect = rect;
		}

		public Rect Rect { get; }
	}
}
