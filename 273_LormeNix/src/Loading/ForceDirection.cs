namespace LormeNix.Loading
{
    /// <summary>
    /// Direction that forces are applied
    /// </summary>
    public enum ForceDirection: int
    {
        /// <summary>
        /// For downward facing direction
        /// </summary>
        Down,

        /// <summary>
        /// For upward facing direction
        /// </summary>
        Up
    };
}
