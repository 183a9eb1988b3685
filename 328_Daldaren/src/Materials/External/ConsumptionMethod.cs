/*
 * Value an IMaterialSource reports through ConsumptionMethod; the members take 0, 1 and 2 in
 * declaration order.
 */
namespace Daldaren.Materials.External
{
	public enum ConsumptionMethod
	{
		Lender,
		Exporter,
		MirrorOnly
	}
}
