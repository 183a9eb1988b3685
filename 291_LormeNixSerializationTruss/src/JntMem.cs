/*
 * Holds one member's data at a joint: size, a wet flag, a lumber index, a member type, an angle,
 * two outline polygons, a Member reference, treatment factors and Fc/Fcp values. Next_mem can
 * point to another JntMem, so instances can be linked into a chain. The constructor stores every
 * reference argument as given and does not copy it.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
	public sealed class JntMem
	{
		public JntMem() { }
		public JntMem(float? fDepth, float? fThick, bool? bWet, int? iLumber_index, MemberType? iMember_type, float? fAngle, List<Point2D> reduced_member_poly, List<Point2D> full_member_poly, Member mtp, JntMem next_mem, float? treatmentFactor, float? fcpTreatmentFactor, float? fcTreatmentFactor, float? fc, float? fcp, float? fAreaReqTriage)
		{
			this.FDepth = fDepth;
			this.FThick = fThick;
			this.BWet = bWet;
			this.ILumber_index = iLumber_index;
			this.IMember_type = iMember_type;
			this.FAngle = fAngle;
			this.Reduced_member_poly = reduced_member_poly;
			this.Full_member_poly = full_member_poly;
			this.Mtp = mtp;
			this.Next_mem = next_mem;
			this.TreatmentFactor = treatmentFactor;
			this.FcpTreatmentFactor = fcpTreatmentFactor;
			this.FcTreatmentFactor = fcTreatmentFactor;
			this.Fc = fc;
			this.Fcp = fcp;
			this.FAreaReqTriage = fAreaReqTriage;
		}

		public float? FDepth { get; set; }
		public float? FThick { get; set; }
		public bool? BWet { get; set; }
		public int? ILumber_index { get; set; }
		public MemberType? IMember_type { get; set; }
		public float? FAngle { get; set; }
		/// <summary>
		/// Reduced_member_poly and Full_member_poly are separate lists, and nothing here derives
		/// one from the other.
		/// </summary>
		public List<Point2D> Reduced_member_poly { get; set; }
		public List<Point2D> Full_member_poly { get; set; }
		public Member Mtp { get; set; }
		/// <summary>
		/// A chain ends where Next_mem is null. Nothing here stops a link from pointing back to
		/// itself or to an earlier link, so code that walks the chain depends on how it was built.
		/// </summary>
		public JntMem Next_mem { get; set; }
		public float? TreatmentFactor { get; set; }
		public float? FcpTreatmentFactor { get; set; }
		public float? FcTreatmentFactor { get; set; }
		public float? Fc { get; set; }
		public float? Fcp { get; set; }
		public float? FAreaReqTriage { get; set; }
	}
}
