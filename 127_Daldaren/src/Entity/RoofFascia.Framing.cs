// The roof fascia's members that part 088's outlooker framing reads (its label, the lines its ends are
// cut to, clipping an existing fascia to a new one, the fascia as a linear structural), which no part
// holds: written from those callers, with only what they call.
namespace Daldaren.Entity
{
	using System;
	using Daldaren.Geometry;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;

	public partial class RoofFascia
	{
		private EntitySegment startTrimDetail;
		private EntitySegment endTrimDetail;

		/// <summary>
		/// The fascia's label in the plan (the fascia manager makes it).
		/// </summary>
		public ILabel Label { get; set; }

		/// <summary>
		/// The lines the fascia's start and end are cut to; while none was given, the square ends of
		/// its reference line.
		/// </summary>
		public EntitySegment StartTrimDetail
		{
			get { return startTrimDetail ?? TrimDetail(new LineEq(refSeg).Perpendicular(refSeg[0])); }
		}

		public EntitySegment EndTrimDetail
		{
			get { return endTrimDetail ?? TrimDetail(new LineEq(refSeg).Perpendicular(refSeg[1])); }
		}

		/// <summary>
		/// Records the lines the ends are cut to.
		/// </summary>
		internal void SetTrimLines(LineEq startTrimLine, LineEq endTrimLine)
		{
			if (startTrimLine != null)
				startTrimDetail = TrimDetail(startTrimLine);
			if (endTrimLine != null)
				endTrimDetail = TrimDetail(endTrimLine);
		}

		private EntitySegment TrimDetail(LineEq trimLine)
		{
			LineSeg seg = trimLine.GetASegment();
			return EntitySegment.CreateAbsoluteEntitySegment(seg.GetProjected3DLineSeg(RoofPlane.PlaneEqn));
		}

		/// <summary>
		/// The width the fascia gives a member bearing on it: the board's thickness.
		/// </summary>
		public float SupportingWidth
		{
			get { return Properties.TotalWidth; }
		}

		/// <summary>
		/// The largest deflections the analysis found for the fascia.
		/// </summary>
		public Point3D MaxTotalLoadDeflection { get; set; }

		public Point3D MaxNodalDeflection { get; set; }

		/// <summary>
		/// Takes back the fascia from the stretch of the line between the start and end lines, where a
		/// new fascia goes: a fascia that lies on the line (within its width, parallel to it) and wholly in
		/// the stretch is to be deleted (delete comes back true); one that runs into the stretch from one
		/// side is cut back to it; one that runs through it keeps its longer side. A fascia off the line is
		/// left as it is.
		/// </summary>
		public void ClipToLines(LineEq fasciaLine, LineEq startLine, LineEq endLine, ref bool delete)
		{
			delete = false;
			LineEq own = new LineEq(refSeg);
			float reach = Properties.TotalWidth + Units.ToleranceDistance;
			if (!own.IsParallel(fasciaLine, Units.ToleranceAngle) || fasciaLine.Distance(refSeg[0]) > reach || fasciaLine.Distance(refSeg[1]) > reach)
				return;
			FPoint startPt, endPt;
			if (!own.Intersect(startLine, out startPt) || !own.Intersect(endLine, out endPt))
				return;
			float length = refSeg.Length();
			if (length <= Units.ToleranceDistance)
				return;
			float a = Along(startPt), b = Along(endPt);
			float low = Math.Min(a, b), high = Math.Max(a, b);
			if (high <= Units.ToleranceDistance || low >= length - Units.ToleranceDistance)
				return;
			if (low <= Units.ToleranceDistance && high >= length - Units.ToleranceDistance)
			{
				delete = true;
				return;
			}
			FPoint lowPt = PointAlong(low), highPt = PointAlong(high);
			if (low <= Units.ToleranceDistance)
				refSeg = new LineSeg(highPt, refSeg[1]);
			else if (high >= length - Units.ToleranceDistance)
				refSeg = new LineSeg(refSeg[0], lowPt);
			else if (low >= length - high)
				refSeg = new LineSeg(refSeg[0], lowPt);
			else
				refSeg = new LineSeg(highPt, refSeg[1]);
			Rebuild();
		}

		private float Along(FPoint point)
		{
			FPoint dir = new FPoint(refSeg[1].X - refSeg[0].X, refSeg[1].Y - refSeg[0].Y);
			float len = refSeg.Length();
			return ((point.X - refSeg[0].X) * dir.X + (point.Y - refSeg[0].Y) * dir.Y) / len;
		}

		private FPoint PointAlong(float distance)
		{
			float t = distance / refSeg.Length();
			return new FPoint(refSeg[0].X + (refSeg[1].X - refSeg[0].X) * t, refSeg[0].Y + (refSeg[1].Y - refSeg[0].Y) * t);
		}
	}

	public static partial class RoofFasciaFactory
	{
		/// <summary>
		/// A fascia on the plane along the reference line, between the start and end trim lines (in
		/// plan), with a copy of the properties, held by the parent; null when a trim line does not
		/// cross the reference line.
		/// </summary>
		public static IRoofFascia NewInstance(IPlane plane, RoofFasciaProperties properties, LineEq refLine, LineEq startTrimLine, LineEq endTrimLine,
			IEntityParent parent, FabricatedType fabricatedType)
		{
			FPoint startPt, endPt;
			if (refLine == null || !refLine.Intersect(startTrimLine, out startPt) || !refLine.Intersect(endTrimLine, out endPt))
				return null;
			var fascia = new RoofFascia(new RoofFasciaProperties(properties), new LineSeg(startPt, endPt), plane, fabricatedType);
			fascia.SetTrimLines(startTrimLine, endTrimLine);
			fascia.Parent = parent;
			return fascia;
		}
	}
}
