// The constants of the geometry's angle arithmetic (part 196's chalk lines name them).
namespace Daldaren.Geometry
{
    public static class GlobalMath
    {
        /// <summary>Half a turn, in radians.</summary>
        public const float PI = (float)System.Math.PI;

        /// <summary>A whole turn, in radians.</summary>
        public const float TWO_PI = 2f * PI;
    }
}
