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
		Alpine,
		// Part 204's material sources: the company's own (proprietary) brand, a partner's and an
		// affiliate's.
		Proprietary,
		Partner,
		Affiliate,
		// Part 020's Help menu: the truss framer program's own brand, whose licence agreement it
		// shows.
		TrussFramer
	}
}
