namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The values are spaced by 10, and 0 is not a member.
	/// </summary>
	public enum FixedChaseWebbingDirectionEnum
	{
		FollowWebbing = 10,
		ChaseOut = 20,
		OutsideIn = 30
	}
}
