/*
 * Two treatment states: Dry = 0, the default, and Green = 1.
 */
namespace Daldaren.Materials
{
	public enum UserDefinedMaterialTreatment
	{
		Dry,
		Green
	}
}
