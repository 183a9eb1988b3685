namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// The faces a damage lies on, numbered as part 280's damage locations (and the truss files)
	/// number them.
	/// </summary>
	public enum DamageFace
	{
		None,
		Front,
		Back,
		FrontBack,
		Top,
		Bottom,
		TopBottom,
		FrontBackTopBottom
	}
}
