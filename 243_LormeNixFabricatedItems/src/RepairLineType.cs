namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How the line of a scab or gusset repair runs. The first four are numbered as the truss
	/// files store them (along the member, by slope, by angle, point to point).
	/// </summary>
	public enum RepairLineType
	{
		ReactingLineOfMember = 0,
		Sloped = 1,
		Angled = 2,
		TwoPointLine = 3,
		Surrounds,
		Brace,
		Segment,
		MemberBeforeFinalMedial,
		MidPoint,
		TwoPoint
	}
}
