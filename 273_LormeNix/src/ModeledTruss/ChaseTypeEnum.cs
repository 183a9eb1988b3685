/*
 * Chase types with explicit values 10, 20 and 30, so a default zero value matches none of them.
 */
namespace LormeNix.ModeledTruss
{
	public enum ChaseTypeEnum
	{
		None = 10,
		Floating = 20,
		Centered = 30
	}
}
