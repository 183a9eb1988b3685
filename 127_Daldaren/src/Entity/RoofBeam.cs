// The roof beam entity and its factory, which no part holds; written from part 088's gable end
// bracing, which makes its runners and diagonal braces as roof beams along 3D reference lines,
// sets their top face, labels them and adds them to the bracing: only what it calls.
namespace Daldaren.Entity
{
	using System;
	using Daldaren.Geometry;
	using Daldaren.Member;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// A beam in the roof along a 3D reference line, its top edge. Its body is centred on the line in
	/// plan, the properties' total width across, and stands square to its top face plane (upright
	/// until another top face is set).
	/// </summary>
	public partial class RoofBeam : RoofSolid, IAddinRoofSolid
	{
		private Plane3D topSurfacePlane;

		public RoofBeam(RoofBeamProperties properties, LineSeg3D referenceEdge)
			: base("Beam", properties, referenceEdge, null)
		{
			Rebuild();
		}

		public new RoofBeamProperties Properties
		{
			get { return (RoofBeamProperties)base.Properties; }
		}

		/// <summary>
		/// The reference line in plan.
		/// </summary>
		public LineSeg RefSeg
		{
			get { return ReferenceEdge.LineSeg2D(); }
		}

		public IMember EntityMember { get; private set; }

		public MaterialEntityType MaterialType
		{
			get { return MaterialEntityType.RoofBeam; }
		}

		/// <summary>
		/// The plane of the top face: the one set, else the plane through the top edge that is level
		/// across the beam.
		/// </summary>
		public Plane3D TopSurfacePlane
		{
			get
			{
				if (topSurfacePlane != null)
					return topSurfacePlane;
				LineSeg across = RefSeg.ParallelDis(Math.Max(1.0f, Properties.TotalWidth));
				return new Plane3D(new Point3D(across[0], ReferenceEdge.StartPoint.Z), ReferenceEdge);
			}
			set { topSurfacePlane = value; }
		}

		/// <summary>
		/// Makes the outline in plan (the total width centred on the reference line) and the member
		/// (its depth square to the top face, below the top edge) again.
		/// </summary>
		public void Rebuild()
		{
			LineSeg refSeg = RefSeg;
			float halfWidth = 0.5f * Properties.TotalWidth;
			LineSeg side1 = refSeg.ParallelVectorDis(halfWidth);
			LineSeg side2 = refSeg.ParallelVectorDis(-halfWidth);
			PlanPoly = new PolygonN(side1[0], side1[1], side2[1], side2[0]);

			Point3D start = ReferenceEdge.StartPoint;
			Point3D end = ReferenceEdge.EndPoint;
			Plane3D top = TopSurfacePlane;
			// The member's up direction is the top face's normal, turned upward.
			float sign = top.C < 0 ? -1.0f : 1.0f;
			Point3D up = new Point3D(start.X + sign * top.A, start.Y + sign * top.B, start.Z + sign * top.C);
			int plies = Math.Max(1, Properties.Plies);
			EntityMember = MemberFactory.NewInstance(start, end, Properties.TotalWidth / plies, Properties.Depth,
				start, end, up, InPlaneRefAxis.Top, OoPlaneRefAxis.Center, plies);
		}

		/// <summary>
		/// Sets the low (start) or high (end) end where the trimmed member's end face meets the
		/// reference line; the member keeps its cut.
		/// </summary>
		public void ResetEndTrimLine(FaceType end)
		{
			bool atStart = end == FaceType.Low;
			bool meets;
			Point3D point = EntityMember.GetFacePlane(atStart ? FaceType.EndStart : FaceType.EndEnd).Intersect(new LineEq3D(ReferenceEdge), out meets);
			if (!meets)
				return;
			ReferenceEdge = atStart ? new LineSeg3D(point, ReferenceEdge.EndPoint) : new LineSeg3D(ReferenceEdge.StartPoint, point);
			IMember member = EntityMember;
			Rebuild();
			EntityMember = member;
		}

		public ILabel Label { get; set; }

		public Type LabelSettingsType
		{
			get { return typeof(DisplayRoofBeamLabelSettings); }
		}

		public string EntityLabelType
		{
			get { return EntityTypeName; }
		}

		public bool IsMyLabel(ILabel label)
		{
			return ReferenceEquals(label, Label);
		}

		/// <summary>
		/// The beam's label moves along its reference line in plan.
		/// </summary>
		public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
		{
			return RefSeg;
		}

		/// <summary>
		/// Halfway along the beam, on its reference line, turned along it.
		/// </summary>
		public LocationLabel GetDefaultLabelLocation(ILabel label)
		{
			LineSeg refSeg = RefSeg;
			LineEq refLine = new LineEq(refSeg);
			float halfWidth = 0.5f * Properties.TotalWidth;
			return LocationLabel.ComputeLocationAndAngle(refLine, new LineEq(refSeg.ParallelVectorDis(halfWidth)),
				new LineEq(refSeg.ParallelVectorDis(-halfWidth)), refLine.Perpendicular(refSeg[0]), refLine.Perpendicular(refSeg[1]), 0.5f);
		}

		/// <summary>
		/// How the beam is made, as its properties give it.
		/// </summary>
		public FabricatedType FabricationType
		{
			get { return Properties.FabricationType; }
		}
	}

	/// <summary>
	/// Makes roof beams.
	/// </summary>
	public sealed class RoofBeamFactory
	{
		private static readonly RoofBeamFactory instance = new RoofBeamFactory();

		private RoofBeamFactory()
		{
		}

		public static RoofBeamFactory Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// A beam along the 3D reference line with a copy of the properties, held by the parent when
		/// one is given (the caller adds it to the parent's entities); null without a reference line.
		/// </summary>
		public IAddinRoofSolid NewInstance(RoofBeamProperties properties, LineSeg3D referenceEdge, IEntityParent parent)
		{
			if (properties == null || referenceEdge == null)
				return null;
			var beam = new RoofBeam((RoofBeamProperties)properties.CreateCopy(), referenceEdge);
			beam.Parent = parent;
			return beam;
		}
	}
}
