using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

// The contracts part 134's engineering process manager implements and reads, which no part
// declared: written from its file (EngineeringProcessManager.cs), with only what it calls.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A manager that is told of events from outside the job (the engineering process manager).
    /// </summary>
    public interface IManageExternalEvents
    {
    }

    /// <summary>
    /// A manager that follows the job's undo and redo (the engineering process manager).
    /// </summary>
    public interface IObserveUndoRedoEvents
    {
    }

    /// <summary>
    /// A manager that follows changes of the job's properties (the engineering process manager).
    /// </summary>
    public interface IHandleChangedJobProperties
    {
    }

    /// <summary>
    /// A structural that carries loads through its member problem: the engineering process
    /// manager clears, analyses and resets these, following their bearings down to their
    /// supporters.
    /// </summary>
    public interface ILoadedStructure : IExposesMemberProblem, IStructural
    {
    }

    public partial interface IPlanarLoaded
    {
        /// <summary>
        /// Whether the surface takes no part in the engineering (its loads are not distributed).
        /// </summary>
        bool Passive { get; }

        /// <summary>
        /// Whether the surface carries results of an earlier analysis (on a job's load, its load
        /// cells are built only then).
        /// </summary>
        bool HasEngineeringResults();

        /// <summary>
        /// The decking whose outline the surface's load cells are cut by, or null.
        /// </summary>
        IEntity DeckingForCellLoading { get; }

        /// <summary>
        /// Turns world points into the surface's own flat (horizontal) frame.
        /// </summary>
        IHorizontalTransform HorizontalTransform { get; }

        /// <summary>
        /// The surface's outline in its own flat frame.
        /// </summary>
        Daldaren.Geometry.PolygonN TransformedPoly { get; }
    }

    /// <summary>
    /// Turns world points into a sloped surface's own flat frame (a planar-loaded surface's).
    /// </summary>
    public interface IHorizontalTransform
    {
        void RotateToHorizontal(Daldaren.Geometry.Point3DArray points, out Daldaren.Geometry.FPointArray horizontal);
    }

    /// <summary>
    /// A plane of the roof or floor that carries loads on its surface.
    /// </summary>
    public partial interface IPlane : IPlanarLoaded
    {
    }

    /// <summary>
    /// A tray: a deck set into a ceiling, whose outline is a hole in the ceiling's load cells.
    /// </summary>
    public interface ITrayPlanes : IHoleInPlane
    {
    }
}

namespace Daldaren.ServiceInterfaces.Importing
{
    /// <summary>
    /// A manager whose job settings can be imported from another job (the engineering process
    /// manager).
    /// </summary>
    public interface IManageImportableJobSettings
    {
    }
}

namespace Daldaren.Engineering
{
    /// <summary>
    /// How one analysis run treats the members (the engineering process manager makes one per
    /// run): the methods for trusses and walls, and the selection the design is limited to.
    /// </summary>
    public class AnalysisBehavior : IAnalysisBehavior
    {
        public AnalysisType TrussMethod { get; set; }

        public AnalysisType WallMethod { get; set; }

        public bool LimitDesignToSelectionSet { get; set; }

        public ICollection<IEntity> DesignSelectionSet { get; set; } = new List<IEntity>();
    }

    public static partial class MemberProblemStatusExtensions
    {
        /// <summary>
        /// Sets the member problem's status as the engineering process resets it (the two flags
        /// and the calc result history are the problem's own business; a problem that keeps none
        /// takes the status alone).
        /// </summary>
        public static void SetStatus(this IMemberProblem memberProblem, ProblemStatus status, bool notify, bool propagate, bool clearCalcResultHistory)
        {
            memberProblem.SetStatus(status);
        }
    }
}
