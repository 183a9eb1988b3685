namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Data structure for Vector2 containing X and Y single-precision float values, used for 2D
    /// edge vectors and texture coordinates.
    /// </summary>
    public struct Vector2
    {
        public float X;

        public float Y;

        public Vector2(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Calculate the dot product of this Vector2 and a specified Vector2.
        /// </summary>
        public float Dot(Vector2 source)
        {
            return (this.X * source.X) + (this.Y * source.Y);
        }
    }
}
