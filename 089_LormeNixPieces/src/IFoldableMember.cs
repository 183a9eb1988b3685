using LormeNix.Geometry;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A member that folds about a pivot for shipping: its angles in analysis and shipping, its
	/// fold order, and its points and outline folded down.
	/// </summary>
	public interface IFoldableMember
	{
		Point2D PivotPoint { get; }

		float AnalysisAngle { get; }

		float ShippingAngle { get; }

		float MovementAngle { get; }

		int FoldOrder { get; }

		Point2D GetFoldedDownPoint2D(Point2D point);

		Polygon2D GetFoldedDownPolygon2D(Polygon2D polygon);
	}
}
