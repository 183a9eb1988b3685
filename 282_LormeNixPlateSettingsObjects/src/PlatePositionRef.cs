namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// Plate position reference.  Where is the plate relative to a point.
    /// </summary>
    public enum PlatePositionRef
    {
        /// <summary>
        /// The center.
        /// </summary>
        CENTER = 1,

        /// <summary>
        /// The corner.
        /// </summary>
        CORNER = 2,

        /// <summary>
        /// The endpoint.
        /// </summary>
        ENDPOINT = 4,

        /// <summary>
        /// The sidepoint.
        /// </summary>
        SIDEPOINT = 8,

        /// <summary>
        /// The edgepoint.
        /// </summary>
        EDGEPOINT = 12,

        /// <summary>
        /// The end.
        /// </summary>
        END = 16,

        /// <summary>
        /// The side.
        /// </summary>
        SIDE = 32,

        /// <summary>
        /// The edge.
        /// </summary>
        EDGE = 48
    }
}
