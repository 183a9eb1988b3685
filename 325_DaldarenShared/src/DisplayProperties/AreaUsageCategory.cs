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
		Normal,
		// The floor area categories of the EC5 building codes (part 054's connector load combinations).
		A,
		B,
		C1,
		C2,
		D1,
		D2,
		E,
		F,
		G,
		H,
		S,
		T,
		Generic
	}

	/// <summary>
	/// Where along a member its label sits.
	/// </summary>
	public enum LabelLocationAlongMember
	{
		Center
	}
}
