/*
 * Carries one set of shear-design values tagged with a LoadCaseNumber: eight optional floats, a
 * PlateCenter point and a PlateAngle. Every numeric value is nullable, so readers must check
 * HasValue before use, and a null is distinct from zero.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MemberLCShearDesign
	{
		public MemberLCShearDesign()
		{
		}

		/// <summary>
		/// Assigns each argument to the property of matching name; ssi goes to SSI and fvPrime to
		/// FvPrime, and PlateCenter is stored as passed.
		/// </summary>
		public MemberLCShearDesign(System.Nullable<int> loadCaseNumber, System.Nullable<float> cv, System.Nullable<float> cd, System.Nullable<float> v, System.Nullable<float> a, System.Nullable<float> fv, System.Nullable<float> ssi, System.Nullable<float> fvPrime, Point2D plateCenter, System.Nullable<float> plateAngle)
		{
			this.LoadCaseNumber = loadCaseNumber;
			this.Cv = cv;
			this.Cd = cd;
			this.V = v;
			this.A = a;
			this.fv = fv;
			this.SSI = ssi;
			this.FvPrime = fvPrime;
			this.PlateCenter = plateCenter;
			this.PlateAngle = plateAngle;
		}

		public System.Nullable<int> LoadCaseNumber
		{
			get;
			set;
		}

		public System.Nullable<float> Cv
		{
			get;
			set;
		}

		public System.Nullable<float> Cd
		{
			get;
			set;
		}

		public System.Nullable<float> V
		{
			get;
			set;
		}

		public System.Nullable<float> A
		{
			get;
			set;
		}

		/// <summary>
		/// The lower-case name matches the constructor's fv parameter, which is why that assignment
		/// goes through this.fv.
		/// </summary>
		public System.Nullable<float> fv
		{
			get;
			set;
		}

		public System.Nullable<float> SSI
		{
			get;
			set;
		}

		public System.Nullable<float> FvPrime
		{
			get;
			set;
		}

		public Point2D PlateCenter
		{
			get;
			set;
		}

		public System.Nullable<float> PlateAngle
		{
			get;
			set;
		}
	}
}
