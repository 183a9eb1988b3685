/*
 * Groups a member's list of Notch objects with two versions of the notched member polygon, one
 * with site cuts and one without. It also holds start and point-count integers for End0 and End2
 * of the polygon.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class NotchCollection
	{
		public System.Collections.Generic.List<Notch> Notches
		{
			get;
			set;
		}

		public System.Collections.Generic.List<Point2D> NotchedMemberPolygon
		{
			get;
			set;
		}

		public System.Collections.Generic.List<Point2D> NotchedMemberPolygonNoSiteCuts
		{
			get;
			set;
		}

		/// <summary>
		/// The pairs StartPolyEnd0/PointsOnPolyEnd0 and StartPolyEnd2/PointsOnPolyEnd2 are nullable
		/// ints, and nothing here checks them against the polygon's point count.
		/// </summary>
		public System.Nullable<int> StartPolyEnd0
		{
			get;
			set;
		}

		public System.Nullable<int> PointsOnPolyEnd0
		{
			get;
			set;
		}

		public System.Nullable<int> StartPolyEnd2
		{
			get;
			set;
		}

		public System.Nullable<int> PointsOnPolyEnd2
		{
			get;
			set;
		}

		public NotchCollection()
		{
		}

		/// <summary>
		/// The lists are kept by reference, so the caller and this collection share them.
		/// </summary>
		public NotchCollection(System.Collections.Generic.List<Notch> notches, System.Collections.Generic.List<Point2D> notchedMemberPolygon, System.Collections.Generic.List<Point2D> notchedMemberPolygonNoSiteCuts, System.Nullable<int> startPolyEnd0, System.Nullable<int> pointsOnPolyEnd0, System.Nullable<int> startPolyEnd2, System.Nullable<int> pointsOnPolyEnd2)
		{
			this.Notches = notches;
			this.NotchedMemberPolygon = notchedMemberPolygon;
			this.NotchedMemberPolygonNoSiteCuts = notchedMemberPolygonNoSiteCuts;
			this.StartPolyEnd0 = startPolyEnd0;
			this.PointsOnPolyEnd0 = pointsOnPolyEnd0;
			this.StartPolyEnd2 = startPolyEnd2;
			this.PointsOnPolyEnd2 = pointsOnPolyEnd2;
		}
	}
}
