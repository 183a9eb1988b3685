namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
    /// <summary>
    /// Draw polygon flags.
    /// </summary>
    public struct PolygonFlags
    {
        /// <summary>
        /// Gets default value, for <see cref="EnableFill"/>.
        /// </summary>
        public static readonly PolygonFlags Default = new PolygonFlags(true);

        /// <summary>
        /// Flag indicating if closed polygons should be filled or not.
        /// </summary>
        public bool EnableFill;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonFlags"/> struct.
        /// </summary>
        /// <param name="enableFilledPolygon">Value flag.</param>
        public PolygonFlags(bool enableFilledPolygon)
            => EnableFill = enableFilledPolygon;
    }
}
