/*
 * Gives read-only access to a member's PosiStyle and PosiInfo.
 */
namespace LormeNix.Pieces
{
	public interface IPosiMember
	{
		PosiStyle PosiStyle { get; }

		PosiInfo PosiInfo { get; }
	}
}
