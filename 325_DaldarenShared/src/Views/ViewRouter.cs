using System;

// The view router contract and the view change a command step asks for (Shared.dll: part 325's
// CommandStep.ViewChange and part 020 name Daldaren.Shared.ViewUpdate). Written from their
// callers; no part declares them. The router's job portal is read through part 323's
// ViewRouterExtensions, where the portal contracts are. ViewOptions is in Daldaren.Shared, where
// part 020 names it (Daldaren.Shared.ViewOptions).
namespace Daldaren.Shared
{
    /// <summary>
    /// What a view opened for a router may do beyond the usual.
    /// </summary>
    [Flags]
    public enum ViewOptions
    {
        None = 0,
        /// <summary>
        /// The view may be closed whatever the number of open views.
        /// </summary>
        UnLimitedClose = 1,
        /// <summary>
        /// The view opens docked in the main window (part 047).
        /// </summary>
        Dock = 2,
        /// <summary>
        /// The view opens at the camera position of the view it is made from (part 020's 3D views).
        /// </summary>
        CameraPosition = 4,
        /// <summary>
        /// The view becomes the active one when it takes the focus (part 020's drawing views).
        /// </summary>
        ActivateOnFocus = 8,
        /// <summary>
        /// The view opens in a window of its own (part 020's main frame floats it in a dock
        /// container), not in place of a view of the same kind.
        /// </summary>
        ForceNewWindow = 16,
        /// <summary>
        /// The view is made the active one: an open view of the same kind and entity is brought
        /// forward and reused (part 020's main frame).
        /// </summary>
        ForceActive = 32,
        /// <summary>
        /// The view opens shown (part 020's file view info pane).
        /// </summary>
        Visible = 64,
        /// <summary>
        /// The view stays registered with the window manager until it is purged (part 020's views).
        /// </summary>
        Persistent = 128
    }
}

namespace Daldaren.Interfaces
{
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;

    /// <summary>
    /// What routes a job's views (a browser view's parent, part 266's INimbusBrowserView); the
    /// program's view routers add to it (IViewRouterEx).
    /// </summary>
    public partial interface IViewRouter
    {
        ViewType ViewType { get; set; }

        object ViewedEntity { get; }

        /// <summary>
        /// The view routed.
        /// </summary>
        object View { get; }

        /// <summary>
        /// Makes the entity the one the view shows.
        /// </summary>
        void UpdateViewedEntity(object entity);

        ViewOptions RequestedViewAttributes { get; set; }

        /// <summary>
        /// Draws the view's job anew (a macro step does so before it reads what the view shows);
        /// the changes of its entities since the view last drew (part 020's views read them).
        /// </summary>
        Daldaren.Shared.DrawingPrimitives.PrimitiveChangeBuffer GetDrawingBuffer();

        /// <summary>
        /// Makes the view the active one.
        /// </summary>
        void Activate();

        /// <summary>
        /// Has the subscriber (null for none) shown the view of the type.
        /// </summary>
        void Subscribe(object subscriber, ViewType viewType);

        /// <summary>
        /// The lines the view shows (a macro step sets it to show all, or the recorded switches').
        /// </summary>
        Mask VisibiltyMask { get; set; }
    }
}

namespace Daldaren.Shared
{
    using Daldaren.Interfaces;

    /// <summary>
    /// A change of views that a command step asks of the program: a view for the router, of the
    /// given type.
    /// </summary>
    public partial class ViewUpdate
    {
        public enum ActionType
        {
            InsertNewView,
            CloseView,
            /// <summary>Opens the router's view (a reloaded job's views).</summary>
            Open,
            /// <summary>Closes the router's view (a job that is reloaded).</summary>
            Close,
            /// <summary>Shows the router's view anew (part 047: a job reopened from the cloud).</summary>
            Refresh,
            /// <summary>Opens the router's view in a new view frame (part 020's 3D view commands).</summary>
            NewViewFrame,
            /// <summary>
            /// Brings the router's view forward when it is open, else opens it (part 020's file view
            /// activates the plan view).
            /// </summary>
            ActivateView,
            /// <summary>Registers the router's view with the program without showing it (part 020's
            /// main frame keeps a registration in the frame that asked for it).</summary>
            Register = 100,
            /// <summary>Has the program's windows take up the router as its requested view
            /// attributes say (part 020's new plan view command: in a window of its own).</summary>
            UpdateUI = 101,
        }

        public ViewUpdate(IViewRouter router, ActionType action, ViewType viewType)
        {
            ViewRouter = router;
            Action = action;
            Type = viewType;
        }

        /// <summary>
        /// A view change that opens the view in a frame (-1 for a new frame) drawn by a renderer of
        /// the type (part 020's 3D view commands).
        /// </summary>
        public ViewUpdate(IViewRouter router, ActionType action, ViewType viewType, int frameIndex, Type rendererType)
            : this(router, action, viewType)
        {
            FrameIndex = frameIndex;
            RendererType = rendererType;
        }

        /// <summary>
        /// The frame the view opens in (-1 for a new one).
        /// </summary>
        public int FrameIndex { get; } = -1;

        /// <summary>
        /// The renderer type of a 3D view, or null.
        /// </summary>
        public Type RendererType { get; }

        public IViewRouter ViewRouter { get; }

        public ActionType Action { get; }

        public ViewType Type { get; }

        /// <summary>
        /// Whether the view may open on another monitor.
        /// </summary>
        public bool AllowMultiMonitor { get; set; } = true;

        /// <summary>
        /// The next view change made with this one, or null.
        /// </summary>
        public ViewUpdate OtherView { get; set; }
    }
}
