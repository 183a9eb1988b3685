/*
 * Holds the per-member state inside a plated joint: the joint member and its engineering members,
 * force lists with mirrored counterparts, axial, shear, moment and stress values, a plate failure
 * code and values, load case indices, required and actual area and steel, shear lines, a grip
 * center, connected members, member type and contact count. A parallel set of Saved fields
 * (ISavedLoadcase, FSavedPercForce, FSavedAxial, FSavedShear, FSavedMoment) sits beside the live
 * ILoadcase, FPercForce, Faxial, Fshear and Fmoment. BCleanMirForces is a flag stored beside
 * PMirForces.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class PJointMember
	{
		public System.Nullable<bool> CommonForces
		{
			get;
			set;
		}

		public JntMem PJntmem
		{
			get;
			set;
		}

		/// <summary>
		/// INoOfEng is stored apart from PEngmem, and this class does not keep it in step with that
		/// list's Count.
		/// </summary>
		public System.Nullable<int> INoOfEng
		{
			get;
			set;
		}

		public System.Collections.Generic.List<EngrMember> PEngmem
		{
			get;
			set;
		}

		public System.Nullable<bool> BToJoint
		{
			get;
			set;
		}

		public JTypeMember PJtypeMbr
		{
			get;
			set;
		}

		public System.Nullable<int> IOppositeJnt
		{
			get;
			set;
		}

		public System.Collections.Generic.List<Forces> Forces
		{
			get;
			set;
		}

		/// <summary>
		/// This list is separate from Forces; nothing here keeps the two lists the same length.
		/// </summary>
		public System.Collections.Generic.List<Forces> PMirForces
		{
			get;
			set;
		}

		public System.Nullable<float> Faxial
		{
			get;
			set;
		}

		public System.Nullable<float> Fshear
		{
			get;
			set;
		}

		public System.Nullable<float> Fmoment
		{
			get;
			set;
		}

		public System.Nullable<float> Fstress
		{
			get;
			set;
		}

		/// <summary>
		/// This is a long code, not a bool, stored as given; PlateFailValues is a separate float
		/// array whose length is not tied to this code.
		/// </summary>
		public System.Nullable<long> PlateFailure
		{
			get;
			set;
		}

		/// <summary>
		/// The array is held by reference, so later writes the caller makes to the passed array
		/// show through here.
		/// </summary>
		public float[] PlateFailValues
		{
			get;
			set;
		}

		public System.Nullable<int> ILoadcase
		{
			get;
			set;
		}

		public System.Nullable<int> IMetalLdCase
		{
			get;
			set;
		}

		public System.Nullable<float> FPercForce
		{
			get;
			set;
		}

		public System.Nullable<float> FMinBite
		{
			get;
			set;
		}

		public System.Nullable<float> FAreaReq
		{
			get;
			set;
		}

		public System.Nullable<float> FAreaAct
		{
			get;
			set;
		}

		public System.Nullable<float> FSteelReq
		{
			get;
			set;
		}

		public System.Nullable<float> FSteelAct
		{
			get;
			set;
		}

		public System.Collections.Generic.List<ShearLine> FShearLines
		{
			get;
			set;
		}

		public Point2D FptGripCenter
		{
			get;
			set;
		}

		public ConnectMember[] ConMember
		{
			get;
			set;
		}

		public System.Nullable<MbrType> IType
		{
			get;
			set;
		}

		public System.Nullable<int> NContacts
		{
			get;
			set;
		}

		/// <summary>
		/// This is the saved counterpart of ILoadcase; the class only stores it and never copies
		/// values between the two.
		/// </summary>
		public System.Nullable<int> ISavedLoadcase
		{
			get;
			set;
		}

		public System.Nullable<float> FSavedPercForce
		{
			get;
			set;
		}

		public System.Nullable<float> FSavedAxial
		{
			get;
			set;
		}

		public System.Nullable<float> FSavedShear
		{
			get;
			set;
		}

		public System.Nullable<float> FSavedMoment
		{
			get;
			set;
		}

		public System.Nullable<bool> BCleanMirForces
		{
			get;
			set;
		}

		public PJointMember()
		{
		}

		/// <summary>
		/// Several parameter names differ from their properties: iOpposite_Jnt goes to
		/// IOppositeJnt, fPerc_force to FPercForce, fMin_bite to FMinBite, fArea_req and fArea_act
		/// to FAreaReq and FAreaAct, fSteel_req and fSteel_act to FSteelReq and FSteelAct, and
		/// con_member to ConMember. Keep that mapping when adding fields. Arrays and lists are
		/// stored by reference.
		/// </summary>
		public PJointMember(System.Nullable<bool> commonForces, JntMem pJntmem, System.Nullable<int> iNoOfEng, System.Collections.Generic.List<EngrMember> pEngmem, System.Nullable<bool> bToJoint, JTypeMember pJtypeMbr, System.Nullable<int> iOpposite_Jnt, System.Collections.Generic.List<Forces> forces, System.Collections.Generic.List<Forces> pMirForces, System.Nullable<float> faxial, System.Nullable<float> fshear, System.Nullable<float> fmoment, System.Nullable<float> fstress, System.Nullable<long> plateFailure, float[] plateFailValues, System.Nullable<int> iLoadcase, System.Nullable<int> iMetalLdCase, System.Nullable<float> fPerc_force, System.Nullable<float> fMin_bite, System.Nullable<float> fArea_req, System.Nullable<float> fArea_act, System.Nullable<float> fSteel_req, System.Nullable<float> fSteel_act, System.Collections.Generic.List<ShearLine> fShearLines, Point2D fptGripCenter, ConnectMember[] con_member, System.Nullable<MbrType> iType, System.Nullable<int> nContacts, System.Nullable<int> iSavedLoadcase, System.Nullable<float> fSavedPercForce, System.Nullable<float> fSavedAxial, System.Nullable<float> fSavedShear, System.Nullable<float> fSavedMoment, System.Nullable<bool> bCleanMirForces)
		{
			this.CommonForces = commonForces;
			this.PJntmem = pJntmem;
			this.INoOfEng = iNoOfEng;
			this.PEngmem = pEngmem;
			this.BToJoint = bToJoint;
			this.PJtypeMbr = pJtypeMbr;
			this.IOppositeJnt = iOpposite_Jnt;
			this.Forces = forces;
			this.PMirForces = pMirForces;
			this.Faxial = faxial;
			this.Fshear = fshear;
			this.Fmoment = fmoment;
			this.Fstress = fstress;
			this.PlateFailure = plateFailure;
			this.PlateFailValues = plateFailValues;
			this.ILoadcase = iLoadcase;
			this.IMetalLdCase = iMetalLdCase;
			this.FPercForce = fPerc_force;
			this.FMinBite = fMin_bite;
			this.FAreaReq = fArea_req;
			this.FAreaAct = fArea_act;
			this.FSteelReq = fSteel_req;
			this.FSteelAct = fSteel_act;
			this.FShearLines = fShearLines;
			this.FptGripCenter = fptGripCenter;
			this.ConMember = con_member;
			this.IType = iType;
			this.NContacts = nContacts;
			this.ISavedLoadcase = iSavedLoadcase;
			this.FSavedPercForce = fSavedPercForce;
			this.FSavedAxial = fSavedAxial;
			this.FSavedShear = fSavedShear;
			this.FSavedMoment = fSavedMoment;
			this.BCleanMirForces = bCleanMirForces;
		}
	}
}
