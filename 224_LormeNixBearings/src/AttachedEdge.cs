namespace LormeNix.Bearings
{
	/// <summary>
	/// The edge of the member that a bearing snaps to, stored as a number in the bearing's
	/// SnapToMbrType; None when it snaps to neither chord.
	/// </summary>
	public enum AttachedEdge
	{
		None,
		Top,
		Bottom
	}
}
