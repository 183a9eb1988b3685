using System.Drawing;

namespace Daldaren.UI
{
    /// <summary>
    /// The main frame's conversion of a point of a graphical view's client area to world
    /// coordinates (a file dropped on the view). IGraphicalView (Shared.dll) does not carry it, so
    /// it is read from the program's drawing views, which hold the conversion.
    /// </summary>
    internal static class GraphicalViewExtensions
    {
        /// <summary>
        /// The world point under the client point of the view: a drawing view's own conversion; a
        /// view that draws no world keeps the client point.
        /// </summary>
        public static PointF ConvertClientToWorld(this Daldaren.Interfaces.IGraphicalView view, Point clientPoint)
        {
            DrawingView drawingView = view as DrawingView;
            return drawingView != null ? drawingView.ConvertClientToWorld(clientPoint) : new PointF(clientPoint.X, clientPoint.Y);
        }
    }
}
