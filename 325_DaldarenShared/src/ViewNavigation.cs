using System.Drawing;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

// What a view tells of its navigation (its world bounds on its client area), the navigator that
// moves a view's bookmark, and the factory of a job's view routers (written from part 020's and
// 324's callers; no part declares them).
namespace Daldaren.Shared
{
    /// <summary>
    /// A view's world bounds, its client rectangle and the centre it turns about.
    /// </summary>
    public class ViewNavigationInfo
    {
        /// <summary>
        /// A flat view: its world rectangle.
        /// </summary>
        public ViewNavigationInfo(RectangleF viewBounds, Rectangle clientRectangle)
            : this(CubeF.FromRectangle(viewBounds), clientRectangle, CubeF.FromRectangle(viewBounds).Center)
        {
        }

        /// <summary>
        /// A 3D view: its world box and the centre it turns about.
        /// </summary>
        public ViewNavigationInfo(CubeF worldBounds, Rectangle clientRectangle, Vector3DStruct center)
        {
            WorldBounds = worldBounds;
            ClientRectangle = clientRectangle;
            Center = center;
        }

        public CubeF WorldBounds { get; private set; }

        /// <summary>
        /// The world bounds seen from the top (X and Y).
        /// </summary>
        public RectangleF ViewBounds { get { return WorldBounds.ToRectangle(); } }

        public Rectangle ClientRectangle { get; private set; }

        public Vector3DStruct Center { get; private set; }
    }

    /// <summary>
    /// Moves a view: sets a bookmark to show the given world bounds.
    /// </summary>
    public interface IViewNavigator
    {
        void ZoomToBounds(ViewBookmark bookmark, CubeF bounds);
    }

    /// <summary>
    /// Makes the view routers of a job, one for each view that shows it.
    /// </summary>
    public interface IViewRouterFactory
    {
        IViewRouter NewViewRouter();
    }
}
