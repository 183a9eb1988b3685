namespace LormeNix.Defaults
{
    /// <summary>
    /// External connection types.
    /// </summary>
    public enum ExternalConnectionType
	{
        /// <summary>Null selection</summary>
        None = -1,
        /// <summary>Butt  - Use this connection shape when a truss intersects at 90 degrees.</summary>
        Butt,
        /// <summary>Cross - Use this connection shape when a truss intersects at an angle greater than 90 degrees. An angle greater than 90 degrees is measured counterclockwise from the positive X axis.</summary>
        Cross,
        /// <summary>Maximum</summary>
        Max,
        // Read by part 108 (connection design of a truss's hangers).
        External,
        Multi,
        TopChordConnection,
        BottomChordConnection,
        // Read by part 077's job defaults.
        TrussToTruss,
        TrussToWall,
	}
}
