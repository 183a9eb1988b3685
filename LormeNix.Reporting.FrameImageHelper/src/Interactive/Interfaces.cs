using System.Collections.Generic;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.Interactive
{
    /// <summary>
    /// A drawn frame image whose parts (its artefacts) the user can move, delete or reset; the
    /// edits are kept as text (SerializeEditState) beside the report.
    /// </summary>
    public interface IDiagram
    {
        /// <summary>The selection (frame and focus) the diagram was drawn from.</summary>
        DiagramSelection SourceSelection { get; }

        IList<IBaseInteractive> QueryArtefacts(ArtefactType type);

        string SerializeEditState();
    }

    /// <summary>A part of an interactive diagram: where it stands, its outline and how it draws itself.</summary>
    public interface IBaseInteractive
    {
        Vector2 Origin { get; }

        /// <summary>The order the part is drawn in: a part of higher order is drawn over those of lower.</summary>
        int ZOrder { get; }

        /// <summary>The outline: a polygon, a line (two points) or a point's radii (one point).</summary>
        IList<Vector2> Bounds { get; }

        void Draw(ISimpleGraphicsContext graphicsContext);
    }

    /// <summary>A part the user may delete (and restore) or put back as it was drawn.</summary>
    public interface IEditableInteractive : IBaseInteractive
    {
        bool CanDelete { get; }

        bool IsDeleted { get; set; }

        void Reset();
    }

    /// <summary>A label, moved freely by the offset Delta from where it was drawn.</summary>
    public interface ILabel : IEditableInteractive
    {
        Vector2 Delta { get; set; }
    }

    /// <summary>A dimension, moved along its movement axis by the distance Delta.</summary>
    public interface IDimension : IEditableInteractive
    {
        Vector2 MovementAxis { get; }

        double Delta { get; set; }

        /// <summary>The dimension's id: a Guid's text.</summary>
        string Id { get; }

        string Label { get; }

        LormeNix.Reporting.FrameImageHelper.Enumerations.DimensionOrientation Orientation { get; }

        /// <summary>The points it measures between.</summary>
        IEnumerable<IDimensionPoint> DimensionPoints { get; }
    }

    /// <summary>A point a dimension measures to, where it stands in the source (suite) units.</summary>
    public interface IDimensionPoint
    {
        Vector2 SourcePosition { get; }
    }
}
