namespace Daldaren.Entity
{
    /// <summary>
    /// Factory to construct an instance of <code>EdgeSheathing</code>
    /// </summary>
    public class EdgeSheathingFactory
    {
        /// <summary>
        /// constructs a new instance of <code>EdgeSheathing</code>
        /// </summary>
        /// <param name="wall">the host wall</param>
        /// <returns>the new instance of <code>EdgeSheathing</code></returns>
        public static IEdgeSheathing NewInstance(IWoodWall wall)
        {
            // Each call builds a separate EdgeSheathing for the given wall; callers receive only
            // the IEdgeSheathing interface, not the concrete type.
            return new EdgeSheathing(wall);
        }
    }
}
