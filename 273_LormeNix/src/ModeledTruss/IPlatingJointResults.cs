/*
 * Reports plating of one joint: success flag, border polygons, per-member results, joint failures,
 * text, centre point, and grip and metal stress indices.
 */
using LormeNix.Geometry;

namespace LormeNix.ModeledTruss
{
	public interface IPlatingJointResults
	{		
		bool IsPlatingSuccessful { get; }

		System.Collections.Generic.IEnumerable<Polygon2D> Borders { get; }

		System.Collections.Generic.List<IPlatingMemberResults> PlatingMemberResults { get; }

		System.Collections.Generic.List<PlatingJointFailure> PlatingJointFailures { get; }

		string Text { get; }

		Point2D JointCentre { get; }

		float GripStressIndex { get; }

		float MetalStressIndex { get; }
	}
}
