/*
 * Exposes one int array whose elements and reference can both be changed.
 */
namespace LormeNix.Pieces
{
	public interface IUltraSpanMember
	{
		int[] iNoUSPScrews { get; set; }
	}
}
