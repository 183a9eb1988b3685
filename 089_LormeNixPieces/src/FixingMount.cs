namespace LormeNix.Pieces
{
	/// <summary>
	/// How a fixing is mounted; None means no mount.
	/// </summary>
	public enum FixingMount
	{
		None = 0,
		Face = 1,
		Top = 2,
		// Read by part 108 (connection design of a truss's hangers).
		Fixable,
		Rafter,
	}
}
