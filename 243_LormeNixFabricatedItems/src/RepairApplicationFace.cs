namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The face a repair is applied to, numbered as the truss files store them (both 0, front 1,
	/// back 2); a gusset's member A after them.
	/// </summary>
	public enum RepairApplicationFace
	{
		Front = 1,
		MemberA = 3,
		// Both faces of the member (a repair scab's default, part 215).
		Both,
		// Part 215's repair scab entity hatches and shows a scab by its top (front) face, its
		// bottom (back, the truss files' 2) face, or both.
		Top = Front,
		Bottom = 2
	}
}
