/*
 * Holds the data for one JTypeMember entry, the element type of JType.Member, and keeps its
 * MemberCover array by reference.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class JTypeMember
	{
		public JTypeMember() { }
		/// <summary>
		/// Two parameters differ only in case: iMin_bite (short?) goes to IMinBite and iMin_Bite
		/// (short[]) goes to IMinBiteArray. Keep them apart when adding or reordering arguments,
		/// because mixing them up would not always fail to compile.
		/// </summary>
		public JTypeMember(string szCode, short? iType, short? iMin_bite, short? iSetup_routine_no, short[] iMin_Bite, short[] iMiMin_Bite, short? bReduced, short? iRoutine_no, short? iGrip_routine_no, short? iMetal_routine_no, MemberCover[] cover, int? iPerimViol, float? fPerimViolTol)
		{
			this.SzCode = szCode;
			this.IType = iType;
			this.IMinBite = iMin_bite;
			this.ISetupRoutineNo = iSetup_routine_no;
			this.IMinBiteArray = iMin_Bite;
			this.IMiMinBite = iMiMin_Bite;
			this.BReduced = bReduced;
			this.IRoutineNo = iRoutine_no;
			this.IGripRoutineNo = iGrip_routine_no;
			this.IMetalRoutineNo = iMetal_routine_no;
			this.Cover = cover;
			this.IPerimViol = iPerimViol;
			this.FPerimViolTol = fPerimViolTol;
		}

		public string SzCode { get; set; }
		public short? IType { get; set; }
		public short? IMinBite { get; set; }
		public short? ISetupRoutineNo { get; set; }
		public short[] IMinBiteArray { get; set; }
		public short[] IMiMinBite { get; set; }
		public short? BReduced { get; set; }
		public short? IRoutineNo { get; set; }
		public short? IGripRoutineNo { get; set; }
		public short? IMetalRoutineNo { get; set; }
		public MemberCover[] Cover { get; set; }
		public int? IPerimViol { get; set; }
		public float? FPerimViolTol { get; set; }
	}
}
