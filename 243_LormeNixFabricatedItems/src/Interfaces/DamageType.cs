namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// The kind of a damage, numbered as part 280's damage kinds (and the truss files) number them.
	/// </summary>
	public enum DamageType
	{
		Break,
		Section,
		Hole,
		Notch,
		Plate
	}
}
