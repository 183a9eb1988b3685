namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// How a face of a connector plate is damaged, numbered as part 280's plate damage kinds (and
	/// the truss files) number them.
	/// </summary>
	public enum PlateDamageType
	{
		NotDamaged,
		Missing,
		ImproperlyEmbedded,
		Damaged
	}
}
