/*
 * Declares two plain enums, one of zone types and one of roof types, numbered from zero.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
	public enum NBCCZoneType
	{
		R,
		S,
		C,
		RPrime,
		SPrime,
		CPrime,
		OR,
		OS,
		OC,
		ORPrime,
		OSPrime,
		OCPrime,
		E,
		W
	}

	public enum NBCCWindZoneRoofType
	{
		Hip,
		Gable,
		MaxOfGableAndHip,
		Flat,
		Mono,
		EndVertical,
		None
	}
}
