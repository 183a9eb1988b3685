namespace Daldaren.Shared
{
    /// <summary>
    /// A direction made from a geometry vector, and turned round (part 204's wall views look along
    /// the wall's reference edge, or back along it).
    /// </summary>
    public partial struct Vector3DStruct
    {
        /// <summary>The vector's direction at unit length; a zero vector stays zero.</summary>
        public static Vector3DStruct Normalize(Daldaren.Geometry.Vector3D vector)
        {
            Vector3DStruct result = new Vector3DStruct(vector.A, vector.B, vector.C);
            result.Normalize();
            return result;
        }

        public static Vector3DStruct operator -(Vector3DStruct v)
        {
            return new Vector3DStruct(-v.X, -v.Y, -v.Z);
        }
    }
}
