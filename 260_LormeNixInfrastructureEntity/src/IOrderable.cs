/*
 * Exposes a settable integer position that an implementer keeps for ordering.
 */
namespace LormeNix.Infrastructure.Entity
{
	public interface IOrderable
	{
		int ItemOrder { get; set; }
	}
}
