using System;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// Contracts part 088's auto-frame, gable end bracing and outlooker framing call and no part declares:
// written from those callers, with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A truss that may carry gable end diagonal bracing (the gable end bracing helper braces those flagged).
    /// </summary>
    public interface IAllowGableEndBracing : IEntity
    {
        /// <summary>
        /// Whether the truss is to be braced.
        /// </summary>
        bool IsGableEndBracingToBeDone { get; }

        /// <summary>
        /// Set when the truss changed so that its bracing is to be made again.
        /// </summary>
        bool IsGableEndDiagonalBracingUpdateNeeded { get; set; }
    }

    /// <summary>
    /// A ledger of a gable end truss that its diagonal bracing starts from.
    /// </summary>
    public interface IGableEndBracingLedger : IEntity
    {
        float BottomHeight { get; }

        float TopHeight { get; }

        PolygonN PlanPolygon { get; }

        /// <summary>
        /// The ledger's reference line (part 088 braces from its middle, along its length).
        /// </summary>
        LineSeg3D ReferenceEdge { get; }
    }

    /// <summary>
    /// The manager that makes fascias for other managers (the auto-frame's template fascias and the
    /// outlooker framing's rake and eave fascias).
    /// </summary>
    public interface IManageFasciaCreation
    {
        /// <summary>
        /// A structural fascia on the plane along the reference line, offset and justified, cut at the start
        /// and end lines as given, under the parent (and added to the job when asked).
        /// </summary>
        IEntity CreateStructuralFascia(IPlane fasciaPlane, LineSeg refLine, float fasciaHorizontalOffset, FasciaJustification fasciaJustification,
            LineSeg startLine, FasciaCutType fasciaStartCutType, LineSeg endLine, FasciaCutType fasciaEndCutType, IEntityParent parent, bool addToJob);

        /// <summary>
        /// The fascia's label.
        /// </summary>
        ILabel CreateFasciaLabel(IEntity fascia);

        /// <summary>
        /// Clips a rake fascia to its roof plane.
        /// </summary>
        void AutoClipRakeFasciaToPlane(IEntity fascia);
    }

    /// <summary>
    /// A library component (a favourites list or one of its items) that a manager turns into an input command.
    /// </summary>
    public interface ILibraryFavoritesComponent
    {
        string LibraryComponentName { get; }

        Guid LibraryComponentID { get; }

        string LibraryComponentIconName { get; }

        ViewType LibraryComponentValidViews { get; }
    }
}
