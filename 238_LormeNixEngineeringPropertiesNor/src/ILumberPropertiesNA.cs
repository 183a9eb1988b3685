/*
 * Declares read-only North American lumber values on top of ILumberProperties: specific gravity,
 * an integer structural group, material-kind flags and tension test values.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
	public interface ILumberPropertiesNA : ILumberProperties
	{
		float SpecificGravity { get; }

		int StructuralGroup { get; }

		bool IsSolidSawnLumber { get; }

		bool IsStructuralCompositeMaterial { get; }

		bool IsMSR { get; }

		bool IsMEL { get; }

		bool IsLSL { get; }

		float TensionTestLength { get; }

		float TensionParallelToGrain { get; }

		float TensionFactorExponent { get; }
	}
}
