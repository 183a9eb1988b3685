/*
 * Four kinds of bearing support, numbered 0 to 3; Butt is the default zero value.
 */
namespace LormeNix.ModeledTruss
{
	public enum BearingSupportType
	{
		Butt,
		CrossTop,
		CrossBottom,
		Side
	}
}
