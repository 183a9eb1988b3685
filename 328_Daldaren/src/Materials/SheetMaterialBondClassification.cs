/*
 * Four bond classifications for sheet material, valued 0 to 3 in order.
 */
namespace Daldaren.Materials
{
	public enum SheetMaterialBondClassification
	{
		Exterior,
		Interior,
		Exposure1,
		Exposure2
	}
}
