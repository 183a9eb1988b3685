using System;
using System.Drawing;
using Daldaren.Shared;
using Daldaren.Shared.Graphics3D;
using Daldaren.ServiceInterfaces;

// The navigators of the program's views: they set a bookmark so that the view shows given world
// bounds (a flat drawing view: centre and scale; a 3D view: camera), and the 3D view's standard
// views (written from part 020's callers: DrawingView, ProjectionView, SectionCutView,
// LayoutSheetView, View3DCommandHandler; no part declares them).
namespace Daldaren.UI
{
    /// <summary>
    /// The standard views of a 3D view, in the order of the commands StandardViewFront, Back,
    /// Left and Right.
    /// </summary>
    public enum ProjectionStandardViews
    {
        Front = 0,
        Back = 1,
        Left = 2,
        Right = 3
    }

    /// <summary>
    /// A flat drawing view's navigator: the bookmark looks at the centre of the bounds at the
    /// scale at which they fill the view's client area (the smaller of the two axis ratios, as
    /// DrawingView.SetScale).
    /// </summary>
    public class DrawingViewNavigator : IViewNavigator
    {
        private readonly DrawingView view;

        public DrawingViewNavigator(DrawingView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            this.view = view;
        }

        public void ZoomToBounds(ViewBookmark bookmark, CubeF bounds)
        {
            if (bookmark == null)
                throw new ArgumentNullException(nameof(bookmark));
            if (bounds.IsEmpty || !bounds.IsValid())
                return;

            RectangleF rect = bounds.ToRectangle();
            bookmark.SetLookAt((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2, 0);

            // A box with no width or height has no scale to fill the view with: the scale stays.
            Size space = view.ClientSize;
            if (rect.Width > 0 && rect.Height > 0 && space.Width > 0 && space.Height > 0)
            {
                float scaleX = space.Width / rect.Width;
                float scaleY = space.Height / rect.Height;
                bookmark.ZoomScale = scaleX > scaleY ? scaleY : scaleX;
            }
        }
    }

    /// <summary>
    /// A 3D view's navigator: the bookmark's camera keeps its direction and is moved back from
    /// the bounds' centre until the bounds fill the view (Camera3D.BestFit). The 3D view moves
    /// its model by minus the centre of the model's bounds, so the camera is placed in that moved
    /// space. The fit uses the default field of view (45 degrees).
    /// </summary>
    public class ProjectionViewNavigator : IViewNavigator
    {
        private readonly ProjectionView view;

        public ProjectionViewNavigator(ProjectionView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            this.view = view;
        }

        public void ZoomToBounds(ViewBookmark bookmark, CubeF bounds)
        {
            if (bookmark == null)
                throw new ArgumentNullException(nameof(bookmark));
            CubeF modelBounds = view.WorldBounds3D;
            Vector3DStruct worldTranslation = modelBounds.IsValid() ? -modelBounds.Center : new Vector3DStruct(0, 0, 0);
            Fit(bookmark, bounds, view.ClientSize, worldTranslation);
        }

        /// <summary>
        /// Fits the bookmark's camera to the bounds seen in a view of the size, the bounds'
        /// centre being where the renderer shows it at the origin (as an embedded 3D view of a
        /// layout sheet moves its model).
        /// </summary>
        public static void BestFit(ViewBookmark bookmark, CubeF bounds, SizeF viewSize)
        {
            if (bookmark == null)
                throw new ArgumentNullException(nameof(bookmark));
            Vector3DStruct worldTranslation = bounds.IsValid() ? -bounds.Center : new Vector3DStruct(0, 0, 0);
            Fit(bookmark, bounds, viewSize, worldTranslation);
        }

        /// <summary>
        /// The bookmark's eye (camera position), the point it looks at and its up vector.
        /// </summary>
        public static void GetCameraVectors(ViewBookmark bookmark, ref Vector3DStruct eye, ref Vector3DStruct atCenter, ref Vector3DStruct up)
        {
            if (bookmark == null)
                throw new ArgumentNullException(nameof(bookmark));
            eye = new Vector3DStruct(bookmark.CameraX, bookmark.CameraY, bookmark.CameraZ);
            atCenter = new Vector3DStruct(bookmark.LookatX, bookmark.LookatY, bookmark.LookatZ);
            up = new Vector3DStruct(bookmark.CameraUpX, bookmark.CameraUpY, bookmark.CameraUpZ);
        }

        /// <summary>
        /// A bookmark of the standard view: the camera looks level at the model (up along Z)
        /// from the front (-Y), back (+Y), left (-X) or right (+X), moved back until the world
        /// bounds fill a view of the client size. resetZoom is kept as the bookmark's BestFit.
        /// </summary>
        public static ViewBookmark GetStandardBookmark(ProjectionStandardViews standardView, ViewType viewType, CubeF worldBounds, Size clientSize, bool resetZoom)
        {
            Vector3DStruct direction;
            switch (standardView)
            {
                case ProjectionStandardViews.Front:
                    direction = Vector3DStruct.UnitY;
                    break;
                case ProjectionStandardViews.Back:
                    direction = -Vector3DStruct.UnitY;
                    break;
                case ProjectionStandardViews.Left:
                    direction = Vector3DStruct.UnitX;
                    break;
                case ProjectionStandardViews.Right:
                    direction = -Vector3DStruct.UnitX;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(standardView));
            }

            ViewBookmark bookmark = new ViewBookmark();
            bookmark.ViewType = viewType;
            bookmark.BestFit = resetZoom;

            // Looking from the origin along the direction; the fit moves the camera back.
            Camera3D camera = new Camera3D();
            camera.ViewSize = clientSize;
            camera.SetViewParameters(-direction, new Vector3DStruct(0, 0, 0), Vector3DStruct.UnitZ);
            if (worldBounds.IsValid())
                camera.BestFit(worldBounds, -worldBounds.Center);
            SetCamera(bookmark, camera);
            return bookmark;
        }

        private static void Fit(ViewBookmark bookmark, CubeF bounds, SizeF viewSize, Vector3DStruct worldTranslation)
        {
            if (bounds.IsEmpty || !bounds.IsValid())
                return;
            Camera3D camera = new Camera3D();
            camera.ViewSize = viewSize;
            camera.SetFromBookmark(bookmark);
            camera.BestFit(bounds, worldTranslation);
            SetCamera(bookmark, camera);
        }

        private static void SetCamera(ViewBookmark bookmark, Camera3D camera)
        {
            ViewBookmark cameraBookmark = camera.GetBookmark();
            bookmark.CameraX = cameraBookmark.CameraX;
            bookmark.CameraY = cameraBookmark.CameraY;
            bookmark.CameraZ = cameraBookmark.CameraZ;
            bookmark.LookatX = cameraBookmark.LookatX;
            bookmark.LookatY = cameraBookmark.LookatY;
            bookmark.LookatZ = cameraBookmark.LookatZ;
            bookmark.CameraUpX = cameraBookmark.CameraUpX;
            bookmark.CameraUpY = cameraBookmark.CameraUpY;
            bookmark.CameraUpZ = cameraBookmark.CameraUpZ;
        }
    }
}
