/*
 * Gathers the record for one plated joint: its PlatedMemberConnection, the engineering joint
 * PJptr, the joint type, the selected plate Material, mirror data, stress, the per-member
 * PJointMember entries, ComPnt points, a plate group index, top chord bearing info and stacked
 * rafter plate data.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class PJoint
	{
		public PJoint()
		{
		}

		/// <summary>
		/// Assigns the thirteen arguments in order; the lists are shared by reference with the
		/// caller.
		/// </summary>
		public PJoint(PlatedMemberConnection platedMemberConnection, System.Nullable<bool> commonForces, EngrJoint pJptr, System.Collections.Generic.List<PJointMember> member, JType pJtype, Material plateSelected, JntMirror jointMirror, System.Collections.Generic.List<ComPnt> pComPnts, Stress stress, System.Nullable<int> plateGroupIndex, TopChordBearingJointInfo topChordBearingJointInfo, System.Nullable<int> numOfMembers, StackedRafterPlateAnalysisData stackedRafterPlateData)
		{
			this.PlatedMemberConnection = platedMemberConnection;
			this.CommonForces = commonForces;
			this.PJptr = pJptr;
			this.Member = member;
			this.PJtype = pJtype;
			this.PlateSelected = plateSelected;
			this.JointMirror = jointMirror;
			this.PComPnts = pComPnts;
			this.Stress = stress;
			this.PlateGroupIndex = plateGroupIndex;
			this.TopChordBearingJointInfo = topChordBearingJointInfo;
			this.NumOfMembers = numOfMembers;
			this.StackedRafterPlateData = stackedRafterPlateData;
		}

		public PlatedMemberConnection PlatedMemberConnection
		{
			get;
			set;
		}

		public System.Nullable<bool> CommonForces
		{
			get;
			set;
		}

		public EngrJoint PJptr
		{
			get;
			set;
		}

		/// <summary>
		/// This is the PJointMember list. NumOfMembers is stored separately, and this class does
		/// not keep it in step with the list's Count.
		/// </summary>
		public System.Collections.Generic.List<PJointMember> Member
		{
			get;
			set;
		}

		public JType PJtype
		{
			get;
			set;
		}

		public Material PlateSelected
		{
			get;
			set;
		}

		public JntMirror JointMirror
		{
			get;
			set;
		}

		public System.Collections.Generic.List<ComPnt> PComPnts
		{
			get;
			set;
		}

		public Stress Stress
		{
			get;
			set;
		}

		public System.Nullable<int> PlateGroupIndex
		{
			get;
			set;
		}

		public TopChordBearingJointInfo TopChordBearingJointInfo
		{
			get;
			set;
		}

		public System.Nullable<int> NumOfMembers
		{
			get;
			set;
		}

		public StackedRafterPlateAnalysisData StackedRafterPlateData
		{
			get;
			set;
		}
	}
}
