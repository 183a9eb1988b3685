/*
 * Marks which end of a chord is meant; Start is 0 and End is 1.
 */
namespace LormeNix.ModeledTruss
{
	public enum ChordEnd
	{
		Start,
		End,
	}
}
