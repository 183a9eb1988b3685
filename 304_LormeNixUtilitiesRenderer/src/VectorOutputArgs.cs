namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Encapsulates arguments to be used when calling vector output from the renderer.
    /// </summary>
    public struct VectorOutputArgs
    {
        /// <summary>
        /// Gets or sets whether hidden surfaces will be removed from the output.
        /// </summary>
        public bool RemoveHiddenSurfaces { get; set; }

        /// <summary>
        /// Gets or sets the current backface polygon culling mode to be
        /// used when generating vector output.
        /// </summary>
        public WindingOrder BackfaceCulling { get; set; }

        /// <summary>
        /// Gets or sets whether lighting will be enabled for vector output generation.
        /// </summary>
        public bool EnableLighting { get; set; }

        /// <summary>
        /// Gets the default vector output arguments.
        /// </summary>
        public static readonly VectorOutputArgs Default = new VectorOutputArgs { RemoveHiddenSurfaces = true, BackfaceCulling = WindingOrder.None, EnableLighting = true };
    }
}
