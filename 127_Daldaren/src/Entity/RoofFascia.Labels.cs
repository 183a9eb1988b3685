// The roof fascia's members as a roof solid with a label (IAddinRoofSolid: its top face plane and
// its label's settings and place), which no part holds: written from part 088's outlooker and gable
// framing, which set the top face and label the members they make.
namespace Daldaren.Entity
{
	using System;
	using Daldaren.Geometry;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;

	public partial class RoofFascia
	{
		private Plane3D topSurfacePlane;

		/// <summary>
		/// The plane the fascia's top edge lies on: the roof plane's until another is set.
		/// </summary>
		public Plane3D TopSurfacePlane
		{
			get { return topSurfacePlane ?? RoofPlane.PlaneEqn; }
			set { topSurfacePlane = value; }
		}

		public Type LabelSettingsType
		{
			get { return typeof(DisplayRoofFasciaStructuralLabelSettings); }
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
		/// The fascia's label moves along its reference line.
		/// </summary>
		public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
		{
			return RefSeg;
		}

		/// <summary>
		/// Halfway along the fascia, between its two sides, turned along it.
		/// </summary>
		public LocationLabel GetDefaultLabelLocation(ILabel label)
		{
			LineEq refLine = new LineEq(RefSeg);
			return LocationLabel.ComputeLocationAndAngle(refLine, new LineEq(LeftSide), new LineEq(RightSide),
				refLine.Perpendicular(RefSeg[0]), refLine.Perpendicular(RefSeg[1]), 0.5f);
		}
	}
}
