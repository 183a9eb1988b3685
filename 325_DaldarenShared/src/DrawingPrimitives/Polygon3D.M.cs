using Daldaren.Geometry;

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class Polygon3D
    {
        /// <summary>
        /// Places the face by the 3D transformation (part 197's holdown faces are turned so): each
        /// corner is transformed, and the normal turned with them.
        /// </summary>
        public void GeometricTransform(Transform3D xform)
        {
            for (int i = 0; i < _x.Count; i++)
            {
                Point3D p = xform.Transform(new Point3D(_x[i], _y[i], _z[i]));
                _x[i] = p.X;
                _y[i] = p.Y;
                _z[i] = p.Z;
            }
            Vector3DStruct normal = Normal;
            if (!normal.IsEmpty())
            {
                Point3D origin = xform.Transform(new Point3D(0f, 0f, 0f));
                Point3D tip = xform.Transform(new Point3D(normal.X, normal.Y, normal.Z));
                Normal = new Vector3DStruct(tip.X - origin.X, tip.Y - origin.Y, tip.Z - origin.Z);
            }
        }
    }
}
