using System.Collections;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The manager contracts that no part declares: written from their callers (part 210's concrete
// manager, parts 088 and 134), with only the members they call or implement by name.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A manager told when the connections of its structurals change.
    /// </summary>
    public interface IManageStructural
    {
        void UpdatedConnections(IConnectionList connectionList);
    }

    /// <summary>
    /// A manager whose entities may be dragged whole.
    /// </summary>
    public interface IManageDragDropMove
    {
    }

    /// <summary>
    /// A manager whose entities' points may be dragged.
    /// </summary>
    public interface IManageDragDropMovePoint
    {
    }

    /// <summary>
    /// A manager whose entities' outline sides may be dragged.
    /// </summary>
    public interface IManageDragDropMoveSegment
    {
    }

    /// <summary>
    /// A manager whose entities' outlines may be edited (points and sides added, moved, split).
    /// </summary>
    public interface IManageAreaModify
    {
    }

    /// <summary>
    /// The sides of an entity offered for dragging, with how they may move.
    /// </summary>
    public class DragDropMoveSegmentArgs
    {
        public DragDropMoveSegmentArgs(LineSeg[] segments, InteractiveCursorPrimitive.ConstraintType constraint, bool snap, bool allowInjectSegments)
        {
            Segments = segments;
            Constraint = constraint;
            Snap = snap;
            AllowInjectSegments = allowInjectSegments;
        }

        public LineSeg[] Segments { get; }

        public InteractiveCursorPrimitive.ConstraintType Constraint { get; }

        public bool Snap { get; }

        /// <summary>Whether a dragged side may keep its neighbours with new short sides (TransformSegmentArgs).</summary>
        public bool AllowInjectSegments { get; }
    }

    /// <summary>
    /// A manager that labels its entities.
    /// </summary>
    public interface IManageLabels
    {
        /// <summary>Labels the entity's kind again (with the invalid labels to avoid).</summary>
        void Relabel(IEntityLabel entity, ArrayList invalidLabels);

        /// <summary>Gives the entity a new label.</summary>
        void NewLabelRequested(IEntityLabel entity, ArrayList invalidLabels);

        /// <summary>The name of the entity's kind of label, never null.</summary>
        string LabelTypeName(IEntityLabel entity);

        void LabelTextChanged(IEntityLabel entity);
    }
}
