/*
 * Describes one JType record: identifying strings, several short? flags and codes, short[] tables
 * and a list of JTypeMember entries. The constructor copies each argument into its property and
 * renames snake_case parameters to PascalCase, so iMin_PltGrp becomes IMinPltGrp.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
	public sealed class JType
	{
		public JType() { }
		/// <summary>
		/// Stores the three arrays and the Member list by reference, so later changes made through
		/// the caller's array or list also show here. NMbrs has no parameter and stays null after
		/// construction until it is set.
		/// </summary>
		public JType(string szAcronym, string cName, string szDescrip, short[] iOrientation, short? iGroup, short? iOrient_before_plate, short? iMin_PltGrp, short? bApply_chord_bite, short[] iMin_plate, short[] iMi2Min_plate, short[] iPref_type, short? bXasym, short? bYasym, short? bInvert, short? iMoment, short? bStepxy, short? bSymmflag, short? bPerimViol, int? iPerimViolOrient, List<JTypeMember> member)
		{
			this.SzAcronym = szAcronym;
			this.CName = cName;
			this.SzDescrip = szDescrip;
			this.IOrientation = iOrientation;
			this.IGroup = iGroup;
			this.IOrientBeforePlate = iOrient_before_plate;
			this.IMinPltGrp = iMin_PltGrp;
			this.BApplyChordBite = bApply_chord_bite;
			this.IMinPlate = iMin_plate;
			this.IMi2MinPlate = iMi2Min_plate;
			this.IPrefType = iPref_type;
			this.BXasym = bXasym;
			this.BYasym = bYasym;
			this.BInvert = bInvert;
			this.IMoment = iMoment;
			this.BStepxy = bStepxy;
			this.BSymmflag = bSymmflag;
			this.BPerimViol = bPerimViol;
			this.IPerimViolOrient = iPerimViolOrient;
			this.Member = member;
		}

		public string SzAcronym { get; set; }
		public string CName { get; set; }
		public string SzDescrip { get; set; }
		public short[] IOrientation { get; set; }
		public short? IGroup { get; set; }
		public short? IOrientBeforePlate { get; set; }
		public short? IMinPltGrp { get; set; }
		public short? BApplyChordBite { get; set; }
		public short[] IMinPlate { get; set; }
		public short[] IMi2MinPlate { get; set; }
		public short[] IPrefType { get; set; }
		public short? BXasym { get; set; }
		public short? BYasym { get; set; }
		public short? BInvert { get; set; }
		public short? IMoment { get; set; }
		public short? BStepxy { get; set; }
		public short? BSymmflag { get; set; }
		/// <summary>
		/// Nothing keeps NMbrs equal to Member.Count, so the two can disagree.
		/// </summary>
		public short? NMbrs { get; set; }
		public short? BPerimViol { get; set; }
		public int? IPerimViolOrient { get; set; }
		public List<JTypeMember> Member { get; set; }
	}
}
