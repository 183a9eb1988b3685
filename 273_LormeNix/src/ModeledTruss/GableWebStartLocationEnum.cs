/*
 * Where gable webs start, in steps of ten from 10 to 50; zero names no value.
 */
namespace LormeNix.ModeledTruss
{
	public enum GableWebStartLocationEnum
	{
		TopBothSides = 10,
		BottomBothSides = 20,
		TopAndBottom = 30,
		TopOneSide = 40,
		BottomOneSide = 50
	}
}
