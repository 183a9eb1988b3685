/*
 * Adds splice metal and grip CSI and splice axial, shear and moment capacities.
 */
namespace LormeNix.ModeledTruss
{
	public interface IPlatingJointResults_Ex : IPlatingJointResults
	{		
		float SpliceMetalCSI { get; }

		float SpliceGripCSI { get; }

		float SpliceAxialCapacity { get; }

		float SpliceShearCapacity { get; }

		float SpliceMomentCapacity { get; }
	}
}
