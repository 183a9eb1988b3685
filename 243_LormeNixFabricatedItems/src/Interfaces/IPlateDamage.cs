namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A damage record of a connector plate: the faces it is on and how each face is damaged.
	/// </summary>
	public interface IPlateDamage
	{
		DamageFace PlateDamageFace { get; }

		PlateDamageType FrontFaceDamageType { get; }

		PlateDamageType BackFaceDamageType { get; }
	}
}
