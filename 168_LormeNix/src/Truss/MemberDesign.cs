using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.Truss
{
	/// <summary>
	/// The member design information calculated for the member
	/// </summary>
	public class MemberDesign
	{
		/// <summary>
		/// Bending results are kept as one entry per load case. Each entry carries its own
		/// LoadCaseNumber, and nothing here forces the list to follow load case order.
		/// </summary>
		private List<MemberLCBendingDesign> _memberBendingDesign;
		private List<MemberLCShearDesign> _memberCShearDesign;

		/// <summary>
		/// Creates a MemberDesign object initializing all variables
		/// </summary>
		public MemberDesign()
		{
			// Both lists start empty rather than null, so callers can add to them or loop over
			// them straight away. The setters below still accept null.
			_memberBendingDesign = new List<MemberLCBendingDesign>();
			_memberCShearDesign = new List<MemberLCShearDesign>();
		}

		/// <summary>
		/// The bending engineering calculations
		/// </summary>
		public List<MemberLCBendingDesign> BendingDesignList
		{
			get { return _memberBendingDesign; }
			set { _memberBendingDesign = value; }
		}

		/// <summary>
		/// The shear engineering calculations
		/// </summary>
		public List<MemberLCShearDesign> ShearDesignList
		{
			get { return _memberCShearDesign; }
			set { _memberCShearDesign = value; }
		}
	}

	/// <summary>
	/// The generic member engineering calculations to make ntcp calculations easier
	/// </summary>
	public class MemberLCBendingDesign
	{
		/// <summary>
		/// The load case number
		/// </summary>
		public int LoadCaseNumber { get; set; }
		/// <summary>
		/// The reaction on the member for the load case
		/// </summary>
		public float Reaction { get; set; }
		/// <summary>
		/// Bearing Length for the Engineering calculation
		/// </summary>
		public float Lp { get; set; }
		/// <summary>
		/// Depth of the member for the Engineering calculation
		/// </summary>
		public float d { get; set; }
		/// <summary>
		/// Unbraced Length for the Engineering calculation
		/// </summary>
		public float Lu { get; set; }
		/// <summary>
		/// Effective Length Factor for the Engineering calculation
		/// </summary>
		public float k { get; set; }
		/// <summary>
		/// Slenderness or Lu/d for the Engineering calculation
		/// </summary>
		public float LuOverd { get; set; }
		/// <summary>
		/// Effective Length for the Engineering calculation
		/// </summary>
		public float Le { get; set; }
		/// <summary>
		/// Section Modulus for the Engineering calculation
		/// </summary>
		public float S { get; set; }
		/// <summary>
		/// The modulus of elasticity used by NDS for the Engineering calculation
		/// </summary>
		public float MECB { get; set; }
		/// <summary>
		/// The bending value used by NDS for the Engineering calculation
		/// </summary>
		public float fbECB { get; set; }
		/// <summary>
		/// load sharing factor
		/// </summary>
		public float Km { get; set; }
		/// <summary>
		/// Adjustment factor for bottom chord
		/// </summary>
		public float Cr { get; set; }
		/// <summary>
		/// Repetitive member factor in buildup situations
		/// </summary>
		public float Crm { get; set; }
		/// <summary>
		/// Column stability factor
		/// </summary>
		public float CT { get; set; }
		/// <summary>
		/// Column Stability factor
		/// </summary>
		public float EminPrime { get; set; }
		/// <summary>
		/// Fb Value
		/// </summary>
		public float FbE { get; set; }
		/// <summary>
		/// Fb* Value for stability of compression
		/// </summary>
		public float FbStar { get; set; }
		/// <summary>
		/// Final Fb' Value
		/// </summary>
		public float FbPrime { get; set; }
		/// <summary>
		/// Bending CSI value
		/// </summary>
		public float BendingCSI { get; set; }
		/// <summary>
		/// Center point of the plate
		/// </summary>
		public Point2D PlateCenter { get; set; }
		/// <summary>
		/// Angle of the plate
		/// </summary>
		public float PlateAngle { get; set; }

		/// <summary>
		/// constructor
		/// </summary>
		public MemberLCBendingDesign()
		{ }

		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="member">The object being copied</param>
		public MemberLCBendingDesign(MemberLCBendingDesign member)
		{
			// Every field is copied one by one. When a property is added to this class, it must
			// also be added here, or Clone will silently drop it.
			this.LoadCaseNumber = member.LoadCaseNumber;
			this.Reaction = member.Reaction;
			this.Lp = member.Lp;
			this.d = member.d;
			this.Lu = member.Lu;
			this.k = member.k;
			this.LuOverd = member.LuOverd;
			this.Le = member.Le;
			this.S = member.S;
			this.MECB = member.MECB;
			this.fbECB = member.fbECB;
			this.Km = member.Km;
			this.Cr = member.Cr;
			this.Crm = member.Crm;
			this.CT = member.CT;
			this.EminPrime = member.EminPrime;
			this.FbE = member.FbE;
			this.FbStar = member.FbStar;
			this.FbPrime = member.FbPrime;
			this.BendingCSI = member.BendingCSI;
			// PlateCenter gets a new Point2D, so the copy does not share its point with the
			// source. Moving one plate center then leaves the other untouched.
			this.PlateCenter = new Point2D(member.PlateCenter);
			this.PlateAngle = member.PlateAngle;
		}

		/// <summary>
		/// provides a single method to copy the object, uses the copy constructor
		/// </summary>
		/// <returns>MemberLCBendingDesign</returns>
		public MemberLCBendingDesign Clone()
		{
			// The clone comes from the copy constructor, so it has the same depth as that
			// constructor. Only PlateCenter is given a new instance.
			return new MemberLCBendingDesign(this);
		}
	}
}
