// The roof fascia entity and its factory, which no part holds; written from part 024's fascia
// input and fascia utilities (IRoofFascia), with only what they call.
namespace Daldaren.Entity
{
	using System;
	using System.Collections.Generic;
	using Daldaren.Geometry;
	using Daldaren.Member;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// A fascia board on a roof plane's edge. Its reference line (in plan) is its left side; its
	/// body lies the properties' total width to the right of it. Its 3D line lies on the plane.
	/// </summary>
	public partial class RoofFascia : RoofSolid, IRoofFascia
	{
		private LineSeg refSeg;

		public RoofFascia(RoofFasciaProperties properties, LineSeg refSeg, IPlane roofPlane, FabricatedType fabricatedType)
			: base("Fascia", properties, null, null)
		{
			this.refSeg = refSeg;
			RoofPlane = roofPlane;
			FabricatedType = fabricatedType;
			Rebuild();
		}

		public IPlane RoofPlane { get; }

		public FabricatedType FabricatedType { get; }

		/// <summary>How the fascia is made: the fabrication it was made with (IAddinRoofSolid).</summary>
		FabricatedType IAddinRoofSolid.FabricationType
		{
			get { return FabricatedType; }
		}

		public new RoofFasciaProperties Properties
		{
			get { return (RoofFasciaProperties)base.Properties; }
		}

		public LineSeg RefSeg
		{
			get { return refSeg; }
		}

		public LineSeg3D RefSegment3D
		{
			get { return ReferenceEdge; }
		}

		public LineSeg LeftSide { get; private set; }

		public LineSeg RightSide { get; private set; }

		public PolygonN PlanPolygon
		{
			get { return PlanPoly; }
		}

		public IMember EntityMember { get; private set; }

		public MaterialEntityType MaterialType
		{
			get { return MaterialEntityType.RoofFascia; }
		}

		/// <summary>
		/// Moves both ends to the lines they are cut to.
		/// </summary>
		public void Create(EntitySegment startSegment, EntitySegment endSegment)
		{
			MoveEnd(startSegment.Eq2D, 0);
			MoveEnd(endSegment.Eq2D, 1);
			Rebuild();
		}

		/// <summary>
		/// Moves the start (atStart) or the end to the line it is cut to.
		/// </summary>
		public void Create(EntitySegment segment, bool atStart)
		{
			MoveEnd(segment.Eq2D, atStart ? 0 : 1);
			Rebuild();
		}

		/// <summary>
		/// Makes the sides, the outline, the 3D line and the member again from the reference line.
		/// </summary>
		public void Rebuild()
		{
			LeftSide = refSeg;
			RightSide = refSeg.ParallelVectorDis(-Properties.TotalWidth);
			PlanPoly = new PolygonN(LeftSide[0], LeftSide[1], RightSide[1], RightSide[0]);
			ReferenceEdge = refSeg.GetProjected3DLineSeg(TopSurfacePlane);
			Point3D start = ReferenceEdge.StartPoint;
			Point3D end = ReferenceEdge.EndPoint;
			int plies = Math.Max(1, Properties.Plies);
			EntityMember = MemberFactory.NewInstance(start, end, Properties.TotalWidth / plies, Properties.Depth,
				start, end, new Point3D(start.X, start.Y, start.Z + 1), InPlaneRefAxis.Top, OoPlaneRefAxis.Back, plies);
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
			refSeg = atStart ? new LineSeg(point.Point2D(), refSeg[1]) : new LineSeg(refSeg[0], point.Point2D());
			IMember member = EntityMember;
			Rebuild();
			EntityMember = member;
		}

		public ContactSurfaceCollection ContactSurfaces
		{
			get { return null; }
		}

		/// <summary>
		/// Input that runs into a fascia does not end at it.
		/// </summary>
		public IAllowTrussInput AutoEndTrussInputEntity
		{
			get { return null; }
		}

		public StructuralType StructureType
		{
			get { return StructuralType.Fascia; }
		}

		/// <summary>
		/// An overhang's ceiling is carried by floors and beams (part 134), not by a fascia.
		/// </summary>
		public bool CanProvideExternalCeilingSupport
		{
			get { return false; }
		}

		/// <summary>
		/// A structural fascia carries what bears on it.
		/// </summary>
		public StructuralSubTypeFlag StructureSubTypeFlags
		{
			get { return Properties.FasciaType == FasciaType.Structural ? StructuralSubTypeFlag.SupportingFascia : StructuralSubTypeFlag.None; }
		}

		public bool Earthed
		{
			get { return false; }
		}

		public Personality GetMyPersonality
		{
			get { return Personality.Null; }
		}

		public Personality GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
		{
			return GetMyPersonality;
		}

		public bool IsStructural
		{
			get { return Properties.IsStructural; }
		}

		/// <summary>
		/// The bottom of the board's lower end: its depth below the top edge.
		/// </summary>
		public float BottomHeight
		{
			get { return System.Math.Min(ReferenceEdge.StartPoint.Z, ReferenceEdge.EndPoint.Z) - Properties.Depth; }
		}

		public Daldaren.Materials.IMaterial GetMaterial()
		{
			return Properties.Material.SelectedInstanceMaterial;
		}

		public int Weight()
		{
			return 0;
		}

		public string GetLabel()
		{
			return EntityName;
		}

		private void MoveEnd(LineEq trimLine, int index)
		{
			FPoint point;
			if (trimLine == null || !new LineEq(refSeg).Intersect(trimLine, out point))
				return;
			refSeg = index == 0 ? new LineSeg(point, refSeg[1]) : new LineSeg(refSeg[0], point);
		}
	}

	/// <summary>
	/// Makes roof fascias.
	/// </summary>
	public static partial class RoofFasciaFactory
	{
		/// <summary>
		/// A fascia from startPt to endPt (in plan) on the plane, with a copy of the properties, held
		/// by the parent when one is given.
		/// </summary>
		public static IRoofFascia NewInstance(RoofFasciaProperties properties, FPoint startPt, FPoint endPt, IPlane plane,
			IJobPortalEx jobPortal, IEntityParent parent, FabricatedType fabricatedType, bool manualCreation)
		{
			var fascia = new RoofFascia(new RoofFasciaProperties(properties), new LineSeg(startPt, endPt), plane, fabricatedType);
			fascia.Parent = parent;
			return fascia;
		}
	}

	/// <summary>
	/// A structural that can be trimmed to a roof fascia.
	/// </summary>
	public interface ITrimToFascia : IStructural
	{
	}

	/// <summary>
	/// A manager whose structurals are trimmed to the fascias they meet, and freed when one is
	/// deleted.
	/// </summary>
	public interface IManageTrimToFascia : IEntityManager
	{
		void TrimToFascia(ITrimToFascia structural, IRoofFascia fascia, IConnectionObject connection);

		void HandleFasciaDelete(ITrimToFascia structural, Guid fasciaID);
	}
}
