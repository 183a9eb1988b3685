namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The usage category of the area a roof covers, which picks its imposed loads; None when not
	/// given.
	/// </summary>
	public enum AreaUsageCategory
	{
		None,
		// A beam's default (part 307).
		Normal
	}

	/// <summary>
	/// Where along a member its label sits.
	/// </summary>
	public enum LabelLocationAlongMember
	{
		Center
	}
}
