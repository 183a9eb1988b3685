/*
 * Reports plating results for one member and load case: forces, angle, member and grip polygons,
 * and required versus actual values for grip, metal and timber checks.
 */
using LormeNix.Geometry;

namespace LormeNix.ModeledTruss
{
	public interface IPlatingMemberResults
	{		
		System.Collections.Generic.List<PlatingMemberFailure> PlatingMemberFailures { get; }

		string Text { get; }

		string LoadCase { get; }
		
		float AxialForce { get; }
		
		float ShearForce { get; }

		float Moment { get; }

		float GripAreaRequired { get; }

		float GripAreaActual { get; }

		Polygon2D GripAreaPolygon { get; }

		Polygon2D MemberPolygon { get; }

		float MetalStrengthRequired { get; }

		float MetalStrengthActual { get; }

		System.Collections.Generic.List<Line2D> MetalStrengthLines { get; }

		/// <summary>
		/// There are three timber check pairs. Only TimberShear has a list of lines; perpendicular
		/// tension and longitudinal shear each have a single line.
		/// </summary>
		float TimberPerpendicularTensionRequired { get; }

		float TimberPerpendicularTensionActual { get; }

		Line2D TimberPerpendicularTensionLine { get; }

		float TimberShearRequired { get; }

		float TimberShearActual { get; }

		System.Collections.Generic.List<Line2D> TimberShearLines { get; }

		float TimberLongitudinalShearRequired { get; }

		float TimberLongitudinalShearActual { get; }

		Line2D TimberLongitudinalShearLine { get; }
		
		float Angle { get; }

	}
}
