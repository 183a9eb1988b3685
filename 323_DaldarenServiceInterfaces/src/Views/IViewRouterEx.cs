using System.Collections.Generic;
using Daldaren.Interfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A view router of the program: the view it routes, and what that view shows (parts 020,
    /// 047, 266 read them).
    /// </summary>
    public partial interface IViewRouterEx : IViewRouter, IView
    {
        /// <summary>
        /// The portal of the job the view shows.
        /// </summary>
        IJobPortalEx JobPortal { get; }

        /// <summary>
        /// Drops the primitives the view last drew, so that its next drawing takes the visibility
        /// data anew (part 020's 3D view when it subscribes).
        /// </summary>
        void ClearLastDrawnPrimitives();

        /// <summary>
        /// The lines the view shows (the router's and the view's are one).
        /// </summary>
        new Mask VisibiltyMask { get; set; }

        /// <summary>
        /// The kind of view routed (the router's and the view's are one).
        /// </summary>
        new ViewType ViewType { get; }

        /// <summary>
        /// The view routed (the router's view; parts 020 and 088 take it as the view's form).
        /// </summary>
        new object View { get; }

        VisibilityChecker ViewVisibilityChecker { get; }

        /// <summary>
        /// The entity the view shows (the router's and the view's are one).
        /// </summary>
        new object ViewedEntity { get; }

        /// <summary>
        /// The view's own copy of the switches of the kind of view (the router's and the view's are one).
        /// </summary>
        new RuntimeDrawingData[] GetLookupData(VisibilitySwitchesCollection switches, ViewType viewType);

        // ForceNextCommandStep is the view's (IView), which the router is.

        /// <summary>
        /// The changes of the job's entities the view has not yet taken (all the job's entities,
        /// as created, when all is set); the router then counts them as taken (323's thumbnail
        /// view presenter and 020's web view pull them at idle).
        /// </summary>
        IEnumerable<IEntityChangeToken> PullEntityChanges(bool all);
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// The views open on the job.
        /// </summary>
        IEnumerable<IViewRouterEx> SubscribedViews { get; }
    }

    /// <summary>
    /// A common (wood) wall entity; part 266 picks a level's walls by it.
    /// </summary>
    public partial interface ICommonWall
    {
    }

    /// <summary>
    /// A plane entity (floor or roof plane); part 266 picks a level's planes by it.
    /// </summary>
    public partial interface IPlane
    {
    }
}
