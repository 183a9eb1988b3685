/*
 * Picks the side, left or right, that an attic measurement starts from; Left is 0.
 */
namespace LormeNix.ModeledTruss
{
	public enum AtticMeasureFrom
	{
		Left,
		Right
	}
}
