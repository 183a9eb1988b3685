namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// One material piece of a member as a framing model lists it.
	/// </summary>
	public interface IMemberPiece : IPiece
	{
		EntityTypes.EntityTypeMember EntityMemberType { get; }
	}
}
