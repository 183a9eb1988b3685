/*
 * Describes one plated connection as a design result row. It holds the plate, its joint and member
 * IDs, and axial, shear and moment values with unit tags. It also gives grip and metal maxima,
 * size, type, offset positions and a flag for missing load case forces.
 */
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Units;
using LormeNix.Pieces;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.IndustryUIControl;

namespace LormeNix.ModeledTruss
{	
	public interface IPlateDesignResultItem : IDesignResultItemEx
	{
		IPlatedConnection GetPlate();
		
		string JointID { get; }
		string MemberID { get; }

		[ExternalUnit(MeasurementType.Force, "Large")]
		float AxialForce { get; }
		/// <summary>
		/// These two maxima carry no ExternalUnit tag, unlike the force and moment properties.
		/// </summary>
		float MaxGripInJoint { get; }
		float MaxMetalInJoint { get; }
		
		/// <summary>
		/// The tag's Moment property.
		/// </summary>
		[ExternalUnit(MeasurementType.Moment, "Medium")]
		float Moment { get; }

		/// <summary>
		/// The tag's ShearForce property.
		/// </summary>
		[ExternalUnit(MeasurementType.Force, "Large")]
		float ShearForce { get; }

		string Size { get; }

		string Type { get; }

		[ExternalUnit(MeasurementType.Length, "Small")]
		float HorizontalOffsetPosition { get; }
		[ExternalUnit(MeasurementType.Length, "Small")]
		float VerticalOffsetPosition { get; }
		bool HasMissingLoadcaseForces { get; }
	}
}
