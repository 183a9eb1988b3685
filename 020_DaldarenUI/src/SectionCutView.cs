/*
 * A section-cut 3D view that follows a bookmark exposed by the viewed entity. Before each draw it
 * compares that bookmark with a copy saved at the last camera reset. A changed view sub-ID reloads
 * the shading and surface options, and a changed camera eye, target or up vector resets the
 * camera. The reset zooms a new bookmark to the world bounds and saves a fresh baseline copy.
 * Nothing is compared until a first reset with non-empty bounds has saved that copy.
 */
using System;
using System.Drawing;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Exceptions;
using Daldaren.UI.ElementModeling;
using Daldaren.Shared.DrawingPrimitives.Structures;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Interfaces.Elements;

namespace Daldaren.UI
{
    /// <summary>
    /// Represents a projection (3D) section cut view.
    /// </summary>
    [Serializable]
    public class SectionCutView : ProjectionView
    {
        const int TabOrder = 13;

        /// <summary>
        /// Baseline copy of the entity's bookmark from the last camera reset; while it is null,
        /// both checks in DrawBuffer do nothing.
        /// </summary>
        private ViewBookmark lastDefaultBookmark = null;

        /// <summary>
        /// The viewed entity's bookmark, or null when there is no router or the entity does not
        /// expose a bookmark.
        /// </summary>
        private ViewBookmark DefaultBookmark
        {
            get
            {
                ViewBookmark viewBookmark = null;
                if (ViewRouter != null)
                {
                    IExposesBookmark iExposesBookmark = ViewRouter.ViewedEntity as IExposesBookmark;
                    if (iExposesBookmark != null)
                    {
                        viewBookmark = iExposesBookmark.Bookmark;
                    }
                }
                return viewBookmark;
            }
        }

        public SectionCutView(MainFrame parent, IViewRouter viewRouter, I3DRendererType rendererViewType)
            : base(parent, viewRouter, TabOrder, rendererViewType, ViewType.Section)
        {
            // For system spy
            this.Name = "SectionCutView";  // set your own name here to identify this derived view
        }

        // Drawing outputs to the front buffer
        protected override void DrawBuffer(Graphics grfx)
        {
            // View options are checked before the camera, and both checks run before base drawing
            // so that any change shows in this frame.
            CheckResetViewOptions();
            CheckResetCamera();

            base.DrawBuffer(grfx);
        }
        private void CheckResetCamera()
        {
            ViewBookmark viewBookmark = DefaultBookmark;
            Vector3DStruct lastEye = default, lastAtCenter = default, lastUp = default, eye = default, atCenter = default, up = default;
            if (lastDefaultBookmark != null && viewBookmark != null)
            {
                ProjectionViewNavigator.GetCameraVectors(viewBookmark, ref eye, ref atCenter, ref up);
                ProjectionViewNavigator.GetCameraVectors(lastDefaultBookmark, ref lastEye, ref lastAtCenter, ref lastUp);

                if (!eye.Equals(lastEye) || !atCenter.Equals(lastAtCenter) || !up.Equals(lastUp))
                {
                    ResetCameraView();
                }
            }
        }
        private void CheckResetViewOptions()
        {
            ViewBookmark viewBookmark = DefaultBookmark;
            if (lastDefaultBookmark != null && viewBookmark != null && lastDefaultBookmark.ViewSubID != viewBookmark.ViewSubID)
            {
                ReloadViewingOptions();
            }
        }
        protected override void ResetCameraView()
        {
            base.ResetCameraView();

            CubeF bounds = WorldBounds3D;
            if (bounds.IsEmpty)
            {
                // Empty world bounds return before the baseline is saved, so the draw-time checks
                // stay off until there is content.
                return;
            }

            ViewBookmark viewBookmark = DefaultBookmark;
            if (viewBookmark != null)
            {
                // The first copy becomes the baseline for the draw-time checks, and the second is
                // zoomed to the bounds and flagged best-fit before it becomes this view's
                // bookmark.
                lastDefaultBookmark = new ViewBookmark(viewBookmark);
                viewBookmark = new ViewBookmark(viewBookmark);
                Navigator.ZoomToBounds(viewBookmark, bounds);
                viewBookmark.BestFit = true;
                Bookmark = viewBookmark;
            }
        }
        internal override void ReloadViewingOptions()
        {
            base.ReloadViewingOptions();

            ViewBookmark viewBookmark = DefaultBookmark;
            if (viewBookmark != null)
            {
                // The bookmark's sub-ID is read as view-state flags: the current shading and
                // surface bits are cleared and replaced by the bookmark's, and all other bits are
                // kept.
                ViewState3D rendererState = (ViewState3D)viewBookmark.ViewSubID;

                ViewState3D currentVS = CurrentViewState;
                currentVS &= ~(ViewState3D.ShadingMask | ViewState3D.SurfaceMask);
                currentVS |= rendererState;
                CurrentViewState = currentVS;
            }
        }

        protected override string WindowIconName
        {
            get { return "3D.ToggleSectionView.ico"; }
        }
    }
}
