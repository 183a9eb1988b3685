namespace Daldaren.Materials
{
	/// <summary>
	/// How a framing member is fabricated where it bears: left as cut, or notched. The roof members
	/// (part 065) and posts (part 314) keep it; their files import this namespace.
	/// </summary>
	public enum FabricatedType
	{
		Unfabricated,
		Notched
	}
}
