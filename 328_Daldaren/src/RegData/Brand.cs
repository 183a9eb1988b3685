namespace Daldaren.RegData
{
	/// <summary>
	/// DaldaRen is 0, the default.
	/// </summary>
	public enum Brand
	{
		DaldaRen,
		TrusJoist,
		LormeNix,
		NonProprietary,
		NoBrand,
		Boise,
		Alpine
	}
}
