namespace Daldaren.Entity
{
    using Daldaren.Geometry;

    /// <summary>
    /// A CAD line entity: one segment in the view it was created in (part 193's CADLinearBase).
    /// </summary>
    public interface ICADLinear : Daldaren.ServiceInterfaces.IEntityParent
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
