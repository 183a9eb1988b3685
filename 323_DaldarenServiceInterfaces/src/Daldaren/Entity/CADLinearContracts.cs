namespace Daldaren.Entity
{
    using Daldaren.Geometry;

    /// <summary>
    /// An entity drawn with the CAD tools (lines, prisms, ...): a drawing aid, not a member of the
    /// model, which reports and member filters leave out.
    /// </summary>
    public interface ICADTool : Daldaren.ServiceInterfaces.IEntity
    {
    }

    /// <summary>
    /// A note drawn with the annotation tools (a callout note with its leaders): a drawing aid that
    /// member filters leave out and elevation reports draw as text.
    /// </summary>
    public interface IAnnotationTool : Daldaren.ServiceInterfaces.IEntityParent
    {
        /// <summary>The callout's border (its text box) in the view.</summary>
        Polygon4 Border { get; }

        /// <summary>The callout's text settings: which sides of its border are drawn and where its
        /// text sits in it.</summary>
        Daldaren.Shared.DisplayProperties.AnnotationBubbleDialogProperties TextProperties { get; }

        /// <summary>The callout's text, line by line, as a report draws it.</summary>
        System.Collections.Generic.List<Daldaren.Shared.TextLineDrawingHelper> GetReportInfo();
    }

    /// <summary>
    /// A CAD line entity: one segment in the view it was created in (part 193's CADLinearBase).
    /// </summary>
    public interface ICADLinear : Daldaren.ServiceInterfaces.IEntityParent, ICADTool
    {
        LineSeg Segment { get; set; }
    }

    /// <summary>
    /// A CAD prism: a profile extruded along a 3D segment, lying in the plane of its normal.
    /// </summary>
    public interface ICADPrism : ICADLinear
    {
        Vector3D PlaneNormal { get; set; }
    }
}
