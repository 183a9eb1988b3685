/*
 * Describes one truss member as a design result row. It holds the member itself, its angle and
 * length with unit tags, and its axial, bending, shear and combined stress indices. Text fields
 * cover size, species, grade, bracing and restraints.
 */
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;

namespace LormeNix.ModeledTruss
{
	public interface IMemberDesignResultItem : IDesignResultItemEx
	{
		ITrussMember GetMember();
		
		[ExternalUnit(MeasurementType.Angle, "AngleSpecial")]
		float Angle { get; }
		
		float AxialStressIndex { get; }

		float BendingStressIndex { get; }

		string Member { get; }

		string MemberID { get; }

		string Bracing { get; }

		string Grade { get; }

		[ExternalUnit(MeasurementType.Length, "Small")]
		float Length { get; }

		string RestraintCenters { get; }

		string Size { get; }

		string Species { get; }

		float ShearStressIndex { get; }

		string Type { get; }

		float CombinedStressIndex { get; }
	}
}
