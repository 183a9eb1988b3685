using Daldaren.Geometry;

namespace Daldaren.Shared
{
    public partial struct Vector3DStruct
    {
        public static implicit operator Vector3DStruct(Point3D p)
        {
            return new Vector3DStruct(p.X, p.Y, p.Z);
        }
    }
}
