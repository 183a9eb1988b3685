namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The values are spaced by 10, and 0 is not a member.
	/// </summary>
	public enum FixedChaseWebbingDirectionEnum
	{
		FollowWebbing = 10,
		ChaseOut = 20,
		OutsideIn = 30,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		UseSectionSetting = 31,
		UseChaseCentered = 32,
		UseChaseFloating = 33,
		Either = 34,
		FlipFlop = 35,
		Vertical = 36,
	}
}
