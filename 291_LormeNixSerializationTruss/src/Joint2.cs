/*
 * Implements IJoint2 as a settable data holder for one joint: an ID, three fixity flags, a Sin/Cos
 * pair, two Point2D positions, a JointType flag set, and lists of member ends, bearings, members
 * and hinge or field details.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
	public sealed class Joint2 : IJoint2
	{
		public int? ID { get; set; }
		public bool? IsFixedX { get; set; }
		public bool? IsFixedY { get; set; }
		public bool? IsFixedZ { get; set; }
		/// <summary>
		/// Sin and Cos are stored separately, and nothing keeps them consistent with each other or
		/// with any angle.
		/// </summary>
		public float? Sin { get; set; }
		public float? Cos { get; set; }
		public Point2D Point { get; set; }
		public Point2D PointSpliceCenter { get; set; }
		public JointType JointType { get; set; }
		public List<int> MemberEnds { get; set; }
		public List<BearingInfo> BearingInfo { get; set; }
		public List<Member> Members { get; set; }
		public List<HingeFieldDetail> HingeAndFieldDetails { get; set; }

		public Joint2() { }
		/// <summary>
		/// Keeps the four list arguments by reference, so the caller and this joint share the same
		/// lists.
		/// </summary>
		public Joint2(int? id, bool? isFixedX, bool? isFixedY, bool? isFixedZ, float? sin, float? cos, Point2D point, Point2D pointSpliceCenter, JointType jointType, List<int> memberEnds, List<BearingInfo> bearingInfo, List<Member> members, List<HingeFieldDetail> hingeAndFieldDetails)
		{
			this.ID = id;
			this.IsFixedX = isFixedX;
			this.IsFixedY = isFixedY;
			this.IsFixedZ = isFixedZ;
			this.Sin = sin;
			this.Cos = cos;
			this.Point = point;
			this.PointSpliceCenter = pointSpliceCenter;
			this.JointType = jointType;
			this.MemberEnds = memberEnds;
			this.BearingInfo = bearingInfo;
			this.Members = members;
			this.HingeAndFieldDetails = hingeAndFieldDetails;
		}
	}
}
