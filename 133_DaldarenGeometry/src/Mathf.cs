namespace Daldaren.Geometry
{
    /// <summary>
    /// The lesser and the greater of two floats (part 204's header trims its members' depth and
    /// ends with them).
    /// </summary>
    public static class Mathf
    {
        public static float Minimum(float a, float b)
        {
            return a < b ? a : b;
        }

        public static float Maximum(float a, float b)
        {
            return a > b ? a : b;
        }
    }
}
