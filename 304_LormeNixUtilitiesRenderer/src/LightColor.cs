namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// A light's colour as red, green and blue intensities (0 to 1).
    /// </summary>
    public struct LightColor
    {
        public float R;

        public float G;

        public float B;

        /// <summary>
        /// A grey light of the given intensity.
        /// </summary>
        public LightColor(float intensity)
        {
            R = G = B = intensity;
        }
    }
}
