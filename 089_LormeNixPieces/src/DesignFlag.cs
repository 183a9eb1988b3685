namespace LormeNix.Pieces
{
	/// <summary>
	/// Auto for designed results; the three manual values distinguish user outcomes.
	/// </summary>
	public enum DesignFlag
	{
		Auto = 0,
		ManualOK = 1,
		ManualGeom = 2,
		ManualFailed = 3,
		// Read by part 108 (connection design of a truss's hangers).
		NoDesign,
	}
}
