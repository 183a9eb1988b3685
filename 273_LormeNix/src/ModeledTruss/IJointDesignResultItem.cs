/*
 * Declares a design result row for one joint. It returns the joint itself and exposes its force,
 * moment, shear, deflection and position values. Each numeric property carries an ExternalUnit
 * attribute that names a measurement type and a unit category.
 */
using LormeNix.Analogs;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.IndustryUIControl;
using LormeNix.Analog.Interfaces;

namespace LormeNix.ModeledTruss
{	
	public interface IJointDesignResultItem: IDesignResultItemEx
	{
		IJoint2 GetJoint();

		string JointID { get; }

		/// <summary>
		/// Force and Shear carry the same Force and "Large" unit tag.
		/// </summary>
		[ExternalUnit(MeasurementType.Force, "Large")]
		float Force { get; }

		[ExternalUnit(MeasurementType.Moment, "Medium")]
		float Moment { get; }

		[ExternalUnit(MeasurementType.Force, "Large")]
		float Shear { get; }

		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float HorizontalDeflection { get; }

		[ExternalUnit(MeasurementType.Length, "Small")]
		float HorizontalPosition { get; }

		[ExternalUnit(MeasurementType.Length, "LengthSpecial")]
		float VerticalDeflection { get; }

		[ExternalUnit(MeasurementType.Length, "Small")]
		float VerticalPosition { get; }
	}

}
