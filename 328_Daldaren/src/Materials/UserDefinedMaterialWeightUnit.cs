/*
 * Weight per lineal foot (0, the default) or per square foot (1).
 */
namespace Daldaren.Materials
{
	public enum UserDefinedMaterialWeightUnit
	{
		PoundsPerLinealFoot,
		PoundsPerSquareFoot
	}
}
