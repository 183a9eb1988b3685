namespace Daldaren.Geometry
{
    /// <summary>
    /// The fixed tolerances of the 3D geometry: a point's and a vector's default tolerance, and
    /// its square for squared-length tests.
    /// </summary>
    public static class Tolerances
    {
        public const float Tol3D = 0.001f;

        public const float Dtol3Dsq = Tol3D * Tol3D;
    }
}
