/*
 * Holds serializable vibration-check settings: two flags, a code load, a selected load, a loaded
 * span and LC. Equals compares all six fields exactly. The == and != operators handle the null and
 * same-instance cases before calling Equals. Clone and Copy produce independent copies because
 * every field is a value type.
 */
using System;

using LormeNix.Geometry;
using LormeNix.BuildingCode;

namespace LormeNix.Defaults
{
	[Serializable]
	public class VibrationCheck : ICloneable
	{
		private bool isVibrationCheck;
		private bool doVibrationCheck;
		private double codeVibrationLoad;
		private double selVibrationLoad;
		private int loadedSpan;
		private int lc;

		/// <summary>
		/// Does not call Initialize, but the default field values (false and 0) match what
		/// Initialize sets.
		/// </summary>
		public VibrationCheck()
		{
		}
		public virtual void Initialize()
		{
			IsVibrationCheck = false;
			DoVibrationCheck = false;
			CodeVibrationLoad = 0.0;
			SelVibrationLoad = 0.0;
			LoadedSpan = 0;
			LC = 0;
		}

		public bool IsVibrationCheck
		{ 
			get { return isVibrationCheck; }
			set { isVibrationCheck = value; }
		}
		public bool DoVibrationCheck
		{
			get { return doVibrationCheck; }
			set { doVibrationCheck = value; }
		}
		public double CodeVibrationLoad
		{
			get { return codeVibrationLoad; }
			set { codeVibrationLoad = value; }
		}
		public double SelVibrationLoad
		{
			get { return selVibrationLoad; }
			set { selVibrationLoad = value; }
		}
		public int LoadedSpan
		{
			get { return loadedSpan; }
			set { loadedSpan = value; }
		}
		public int LC
		{
			get { return lc; }
			set { lc = value; }
		}

		public  override bool Equals(Object obj) {
			// If parameter is null return false.
			if (obj==null || GetType() != obj.GetType()) {
				return false;
			}
			VibrationCheck vibrationCheck = (VibrationCheck)obj;
			// The doubles are compared with ==, so loads that differ by any rounding amount make
			// the objects unequal. The type check also makes a subclass instance unequal to a base
			// instance.
			return ( isVibrationCheck == vibrationCheck.isVibrationCheck &&
				doVibrationCheck == vibrationCheck.doVibrationCheck &&
				codeVibrationLoad == vibrationCheck.codeVibrationLoad &&
				selVibrationLoad == vibrationCheck.selVibrationLoad &&
				loadedSpan == vibrationCheck.loadedSpan &&
				lc == vibrationCheck.lc);
		}

		/// <summary>
		/// A null left operand equals only a null right operand; otherwise Equals returns false for
		/// a null right operand.
		/// </summary>
		public  static bool operator== (VibrationCheck v1, VibrationCheck v2) 
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(v1, v2)) 
			{
				return true;
			}
			if (System.Object.ReferenceEquals(v1, null))
			{
				return false;
			}

			// Return true if the fields match:
			return v1.Equals(v2);
		}

		public  static bool operator != (VibrationCheck v1, VibrationCheck v2) 
		{
			// If both are null, or both are same instance, return false.
			if (System.Object.ReferenceEquals(v1, v2)) 
			{
				return false;
			}
			if (System.Object.ReferenceEquals(v1, null))
			{
				return true;
			}

			// Return true if the fields differ:
			return !v1.Equals(v2);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public virtual object Clone()
		{
			return MemberwiseClone();
		}
		/// <summary>
		/// Does nothing for a null source or the same instance; otherwise it copies all six fields
		/// through the properties.
		/// </summary>
		public virtual void Copy(VibrationCheck from)
		{
			if (from == null || System.Object.ReferenceEquals(this, from))
			{
				return;
			}
			IsVibrationCheck = from.IsVibrationCheck;
			DoVibrationCheck = from.DoVibrationCheck;
			CodeVibrationLoad = from.CodeVibrationLoad;
			SelVibrationLoad = from.SelVibrationLoad;
			LoadedSpan = from.LoadedSpan;
			LC = from.LC;
		}

	}
}
