namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The corner of a member that a bevel cuts: left or right end, front or back face.
	/// </summary>
	public enum BevelMemberRegion
	{
		cLeftFront,
		cRightFront,
		cLeftBack,
		cRightBack
	}
}
