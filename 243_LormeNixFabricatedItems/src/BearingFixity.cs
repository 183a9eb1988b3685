namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a bearing holds the truss; a new bearing is Fixed.
	/// </summary>
	public enum BearingFixity
	{
		Fixed,
		Continuous,
		Outrigger,
		Uplift,
		Lateral
	}
}
