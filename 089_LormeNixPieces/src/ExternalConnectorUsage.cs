namespace LormeNix.Pieces
{
	/// <summary>
	/// Both equals Hanger | Holddown in value (1 | 2 = 3), though the enum is not marked as flags.
	/// </summary>
	public enum ExternalConnectorUsage
	{
		None = 0,
		Hanger = 1,
		Holddown = 2,
		Both = 3,
		// Read by part 280's hanger part.
		DOYourOwnDarnWork,
		// Read by part 108 (connection design of a truss's hangers).
		BottomChord,
		// Part 185's names: an angled connection (a usage of its own), and a connection not used (none).
		Angle = 6,
	}
}
