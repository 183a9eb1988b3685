/*
 * Declares a dimension annotation with its own properties and a Create method that builds it from
 * a segment and a label point.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Geometry;
using Plane = Daldaren.Geometry.Plane3D;
using Daldaren.Shared.DisplayProperties;


namespace Daldaren.Entity
{
    public interface IDimensionAnnotation : IDimension
    {
        DimensionAnnotationProperties Properties { get; set; }

        bool Create(LineSeg seg, FPoint labelPt);
    }
}
