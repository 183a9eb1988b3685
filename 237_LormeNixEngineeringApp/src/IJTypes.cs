/*
 * Read-only contracts describing a joint type and its members, plus an unchangeable record of
 * member cover settings. An IJType exposes joint-wide settings and an enumeration of IJTypeMember
 * items, and each member holds an array of MemberCover values. MemberCover objects can be created
 * only through its static methods, and their values cannot change afterwards.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.EngineeringApp
{
	public interface IJTypeMember : ICloneable
	{
		string szCode { get; }
		short iType { get; }
		short iMin_bite { get; }
		short iSetup_routine_no { get; }
		short[] iMin_Bite { get; }
		short[] iMiMin_Bite { get; }
		short bReduced { get; }
		short iRoutine_no { get; }
		short iGrip_routine_no { get; }
		short iMetal_routine_no { get; }
		MemberCover[] cover { get; }
		int iPerimViol { get; }
		float fPerimViolTol { get; }
	}

	[Serializable]
	public sealed class MemberCover : ICloneable
	{
		private readonly short _iForce_perc_grip;
		/// <summary>
		/// Min grip force percentage
		/// </summary>
		public short iForce_perc_grip { get { return _iForce_perc_grip; } }

		private readonly short _iForce_perc_steel;
		/// <summary>
		/// Min steel force percentage
		/// </summary>
		public short iForce_perc_steel { get { return _iForce_perc_steel; } }

		private readonly short _iCover_perc;
		/// <summary>
		/// Min coverage percentage
		/// </summary>
		public short iCover_perc { get { return _iCover_perc; } }

		private readonly short _iCover_csi;
		/// <summary>
		/// CFCI Flag (Controlling Factor Coverage Ignore)
		/// Should min coverage percentage be applied for this member. (even if it is bigger then the controlling grip length)
		/// </summary>
		public short iCover_csi { get { return _iCover_csi; } }

		/// <summary>
		/// Shared instance with all four values zero. It is created on the first DefaultInstance
		/// call and returned by every later call.
		/// </summary>
		private static MemberCover defaultInstance;

		/// <summary>
		/// The constructor is private, so outside code can get instances only through NewInstance
		/// or DefaultInstance.
		/// </summary>
		private MemberCover(short iForce_perc_grip, short iForce_perc_steel, short iCover_perc, short iCover_csi)
		{
			_iForce_perc_grip = iForce_perc_grip;
			_iForce_perc_steel = iForce_perc_steel;
			_iCover_perc = iCover_perc;
			_iCover_csi = iCover_csi;
		}

		/// <summary>
		/// Returns the same reference instead of a copy. Every field is readonly and is set only in
		/// the constructor, so a shared instance behaves like a copy.
		/// </summary>
		public object Clone()
		{
			return this;
		}

		public static MemberCover NewInstance(short iForce_perc_grip, short iForce_perc_steel, short iCover_perc, short iCover_csi)
		{
			return new MemberCover(iForce_perc_grip, iForce_perc_steel, iCover_perc, iCover_csi);
		}

		/// <summary>
		/// Creates the cached instance lazily, so every call after the first returns the same
		/// object with grip, steel, coverage and the coverage flag all zero.
		/// </summary>
		public static MemberCover DefaultInstance()
		{
			if (defaultInstance == null)
			{
				defaultInstance = new MemberCover(0, 0, 0, 0);
			}
			return defaultInstance;
		}
	}

	public interface IJType : ICloneable
	{
		string szAcronym { get; }
		string cName { get; }
		string szDescrip { get; }
		short[] iOrientation { get; }
		short iGroup { get; }
		short iOrient_before_plate { get; }
		short iMin_PltGrp { get; }
		short bApply_chord_bite { get; }
		short[] iMin_plate { get; }
		short[] iMi2Min_plate { get; }
		short[] iPref_type { get; }
		short bXasym { get; }
		short bYasym { get; }
		short bInvert { get; }
		short iMoment { get; }
		short bStepxy { get; }
		short bSymmflag { get; }
		short nMbrs { get; }
		short bPerimViol { get; }
		int iPerimViolOrient { get; }

		IEnumerable<IJTypeMember> member { get; }
	}
}
