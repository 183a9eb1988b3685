// The roof solid entity (a roof beam, joist or fascia as placed in the model), which no part
// holds; written from part 127's RoofSolidLoadSupport, the one file that names it: only what it
// reads.
namespace Daldaren.Entity
{
	using System.Collections.Generic;
	using Daldaren.Geometry;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared.DisplayProperties;
	using Daldaren.Utilities.RoofSolid;

	/// <summary>
	/// A roof member placed in the model: its properties, its top reference edge in 3D and its
	/// outline in plan. Loads sit on its top, through its load support.
	/// </summary>
	public class RoofSolid : EntityBase, IAllowLoad, IDesignTag
	{
		private readonly string entityName;

		public RoofSolid(string entityName, RoofSolidProperties properties, LineSeg3D referenceEdge, PolygonN planPoly)
		{
			this.entityName = entityName;
			Properties = properties;
			ReferenceEdge = referenceEdge;
			PlanPoly = planPoly;
		}

		public RoofSolidProperties Properties { get; }

		/// <summary>
		/// The member's top edge along its length.
		/// </summary>
		public LineSeg3D ReferenceEdge { get; protected set; }

		public PolygonN PlanPoly { get; protected set; }

		public string DesignTag { get; set; }

		/// <summary>
		/// A roof solid holds no member problem: its design is never solved.
		/// </summary>
		public Daldaren.Engineering.ProblemStatus DesignStatus
		{
			get { return Daldaren.Engineering.ProblemStatus.NotSolved; }
		}

		public override string EntityName
		{
			get { return this.entityName; }
		}

		public override string EntityTypeName
		{
			get { return Properties.SavedEntityTypeName; }
		}

		/// <summary>
		/// The height of the top edge's higher end.
		/// </summary>
		public float TopHeight
		{
			get { return System.Math.Max(ReferenceEdge.StartPoint.Z, ReferenceEdge.EndPoint.Z); }
		}

		/// <summary>
		/// The height of the top at the plan location: the top edge's height where the location
		/// falls square on it. With checkBoundary, a location outside the plan outline gets 0.
		/// </summary>
		public float GetLoadZValue(FPoint location2D, bool checkBoundary)
		{
			if (checkBoundary && !PlanPoly.IsPointInside(location2D))
				return 0.0F;

			FPoint start = ReferenceEdge.StartPoint.Point2D();
			FPoint end = ReferenceEdge.EndPoint.Point2D();
			float dx = end.X - start.X, dy = end.Y - start.Y;
			float lengthSq = dx * dx + dy * dy;

			float along = ((location2D.X - start.X) * dx + (location2D.Y - start.Y) * dy) / lengthSq;
			float z0 = ReferenceEdge.StartPoint.Z;
			return z0 + along * (ReferenceEdge.EndPoint.Z - z0);
		}

		/// <summary>
		/// Loads go on the roof solid's top, projected on its panel.
		/// </summary>
		public IEnumerable<ILoadSupport> LoadSupportingObjects
		{
			get { yield return new RoofSolidLoadSupport(this); }
		}
	}
}
