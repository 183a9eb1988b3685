/*
 * Four sheet material edge profiles, valued 0 to 3 in declaration order.
 */
namespace Daldaren.Materials
{
	public enum SheetMaterialEdgeType
	{
		Flush,
		Beveled,
		Slope,
		TongueAndGroove
	}
}
