namespace LormeNix.Analogs
{
	/// <summary>
	/// How a panel of the analog is loaded. The codes are those the truss files store (part 291's
	/// mirror): 0 is no loading type, which the loading (part 278) reads as PLT_NULL; the codes from
	/// 10 on are cast from a load's panel bits. A new panel is partially loaded.
	/// </summary>
	public enum PanelLoadingType
	{
		PLT_NULL = 0,
		PARTIAL = 72
	}
}
