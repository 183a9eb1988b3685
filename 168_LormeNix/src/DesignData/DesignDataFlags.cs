/*
 * Holds twenty-one independent Boolean flags that the rest of the program sets and reads one by
 * one through plain get/set properties. The constructor runs Initialize, which sets every flag to
 * false; the same call can reset a live instance later. Copy overwrites this instance's flags from
 * another instance, and Clone returns a new instance with the same values. No flag depends on
 * another, so calls to these members can come in any order.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.DesignData
{
	/// <summary>
	/// Every field is a Boolean value type, so the MemberwiseClone in Clone gives a fully separate
	/// copy and picks up new fields by itself. Initialize and Copy, by contrast, name each flag
	/// explicitly. A new flag therefore needs a field, a property, a line in Initialize and a line
	/// in Copy; otherwise those two methods leave it unchanged.
	/// </summary>
	[Serializable]
	public class DesignDataFlags: ICloneable
	{
		#region Member Data
		
		/// <summary>
		/// These fields already default to false in C#, and Initialize then sets each one to false
		/// again through its property.
		/// </summary>
		private Boolean _bBracesFailed;
		private Boolean _bOrigRepStress;
		private Boolean _bRepStressForCan;
		private Boolean _bForintek;
		private Boolean _bMinChdGradeFailed;
		private Boolean _b2x3SpanFailed;
		private Boolean _b2x3WebMinGradeFailed;
		private Boolean _b2x4WebMinGradeFailed;
		private Boolean _bDryLbrWithMtlWebFailed;
		private Boolean _bMaxAllowedSpanExceeded;
		private Boolean _bMoreThan80FeetTrussServeInWet;
		private Boolean _bMoreThan100FeetNeed2PlysOrMore;
		private Boolean _bMoreThan100FeetCSICannotExceed090;
		private Boolean _bMoreThan100FeetSSICannotExceed090;
		private Boolean _bMoreThan80FeetTrussHasGreenLumber;
		private Boolean _bMoreThan80FeetTrussbottomChordWidthCheck;
		private Boolean _bRepairFailed;
		private Boolean _bMaxRepairsFailure;
		private Boolean _bNonPermissibleLumberSizeForLumberOnFlat;
		private Boolean _IsBuildingCodesOrOccupancyCategoriesIncompatible;
		private Boolean _IsDeflectionLimitsSubMinimum;
				
		#endregion

		#region Properties
		/// <summary>
		/// Each property reads and writes its backing field directly, with no validation or side
		/// effect, so callers may set flags in any order and any number of times.
		/// </summary>
		public Boolean bBracesFailed
		{
			get
			{
				return _bBracesFailed;
			}
			set
			{
				_bBracesFailed = value;
			}
		}
		public Boolean bOrigRepStress
		{
			get
			{
				return _bOrigRepStress;
			}
			set
			{
				_bOrigRepStress = value;
			}
		}
		public Boolean bRepStressForCan
		{
			get
			{
				return _bRepStressForCan;
			}
			set
			{
				_bRepStressForCan = value;
			}
		}
		public Boolean bForintek
		{
			get
			{
				return _bForintek;
			}
			set
			{
				_bForintek = value;
			}
		}
		public Boolean bMinChdGradeFailed
		{
			get
			{
				return _bMinChdGradeFailed;
			}
			set
			{
				_bMinChdGradeFailed = value;
			}
		}
		public Boolean b2x3SpanFailed
		{
			get
			{
				return _b2x3SpanFailed;
			}
			set
			{
				_b2x3SpanFailed = value;
			}
		}
		public Boolean b2x3WebMinGradeFailed
		{
			get
			{
				return _b2x3WebMinGradeFailed;
			}
			set
			{
				_b2x3WebMinGradeFailed = value;
			}
		}
		public Boolean b2x4WebMinGradeFailed
		{
			get
			{
				return _b2x4WebMinGradeFailed;
			}
			set
			{
				_b2x4WebMinGradeFailed = value;
			}
		}
		public Boolean bDryLbrWithMtlWebFailed
		{
			get
			{
				return _bDryLbrWithMtlWebFailed;
			}
			set
			{
				_bDryLbrWithMtlWebFailed = value;
			}
		}
		public Boolean bNonPermissibleLumberSizeForLumberOnFlat
		{
			get
			{
				return _bNonPermissibleLumberSizeForLumberOnFlat;
			}
			set
			{
				_bNonPermissibleLumberSizeForLumberOnFlat = value;
			}
		}
		public Boolean bMaxAllowedSpanExceeded
		{
			get
			{
				return _bMaxAllowedSpanExceeded;
			}
			set
			{
				_bMaxAllowedSpanExceeded = value;
			}
		}
		public Boolean bMoreThan80FeetTrussServeInWet
		{
			get
			{
				return _bMoreThan80FeetTrussServeInWet;
			}
			set
			{
				_bMoreThan80FeetTrussServeInWet = value;
			}
		}
		public Boolean bMoreThan100FeetNeed2PlysOrMore
		{
			get
			{
				return _bMoreThan100FeetNeed2PlysOrMore;
			}
			set
			{
				_bMoreThan100FeetNeed2PlysOrMore = value;
			}
		}
		public Boolean bMoreThan100FeetCSICannotExceed090
		{
			get
			{
				return _bMoreThan100FeetCSICannotExceed090;
			}
			set
			{
				_bMoreThan100FeetCSICannotExceed090 = value;
			}
		}
		public Boolean bMoreThan100FeetSSICannotExceed090
		{
			get
			{
				return _bMoreThan100FeetSSICannotExceed090;
			}
			set
			{
				_bMoreThan100FeetSSICannotExceed090 = value;
			}
		}
		public Boolean bMoreThan80FeetTrussHasGreenLumber
		{
			get
			{
				return _bMoreThan80FeetTrussHasGreenLumber;
			}
			set
			{
				_bMoreThan80FeetTrussHasGreenLumber = value;
			}
		}
		public Boolean bMoreThan80FeetTrussbottomChordWidthCheck
		{
			get
			{
				return _bMoreThan80FeetTrussbottomChordWidthCheck;
			}
			set
			{
				_bMoreThan80FeetTrussbottomChordWidthCheck = value;
			}
		}
		public Boolean bRepairFailed
		{
			get
			{
				return _bRepairFailed;
			}
			set
			{
				_bRepairFailed = value;
			}
		}
		public Boolean bMaxRepairsFailure
		{
			get
			{
				return _bMaxRepairsFailure;
			}
			set
			{
				_bMaxRepairsFailure = value;
			}
		}
		public Boolean IsBuildingCodesOrOccupancyCategoriesIncompatible
		{
			get
			{
				return _IsBuildingCodesOrOccupancyCategoriesIncompatible;
			}
			set
			{
				_IsBuildingCodesOrOccupancyCategoriesIncompatible = value;
			}
		}
		public Boolean IsDeflectionLimitsSubMinimum
		{
			get
			{
				return _IsDeflectionLimitsSubMinimum;
			}
			set
			{
				_IsDeflectionLimitsSubMinimum = value;
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Runs the virtual Initialize, so a derived override executes before the derived class's
		/// own constructor body.
		/// </summary>
		public DesignDataFlags()
		{
			Initialize();
		}

		/// <summary>
		/// Sets all twenty-one flags to false and can be called at any time to clear an instance
		/// for reuse; an override that adds flags should call this base version so the flags listed
		/// here are also cleared.
		/// </summary>
		public virtual void Initialize()
		{
			bBracesFailed = false;
			bOrigRepStress = false;
			bRepStressForCan = false;
			bForintek = false; 
			bMinChdGradeFailed = false; 
			b2x3SpanFailed = false;
			b2x3WebMinGradeFailed = false;
			b2x4WebMinGradeFailed = false;
			bDryLbrWithMtlWebFailed = false;
			bMaxAllowedSpanExceeded = false;
			bMoreThan80FeetTrussServeInWet = false;
			bMoreThan100FeetNeed2PlysOrMore = false;
			bMoreThan100FeetCSICannotExceed090 = false;
			bMoreThan100FeetSSICannotExceed090 = false;
			bMoreThan80FeetTrussHasGreenLumber = false;
			bMoreThan80FeetTrussbottomChordWidthCheck = false;
			bRepairFailed = false;
			bMaxRepairsFailure = false;
			bNonPermissibleLumberSizeForLumberOnFlat = false;
			IsBuildingCodesOrOccupancyCategoriesIncompatible = false;
			IsDeflectionLimitsSubMinimum = false;
		}
		
		/// <summary>
		/// Copies in place, so anyone already holding this instance sees the new values without a
		/// new object being created.
		/// </summary>
		public virtual void Copy(DesignDataFlags from)
		{
			// A null source, or a call such as flags.Copy(flags), returns at once and leaves every
			// flag as it was.
			if( from == null || ReferenceEquals(this, from) )
				return;

			bBracesFailed = from.bBracesFailed;
			bOrigRepStress = from.bOrigRepStress;
			bRepStressForCan = from.bRepStressForCan;
			bForintek = from.bForintek; 
			bMinChdGradeFailed = from.bMinChdGradeFailed; 
			b2x3SpanFailed = from.b2x3SpanFailed;
			b2x3WebMinGradeFailed = from.b2x3WebMinGradeFailed;
			b2x4WebMinGradeFailed = from.b2x4WebMinGradeFailed;
			bDryLbrWithMtlWebFailed = from.bDryLbrWithMtlWebFailed;
			bMaxAllowedSpanExceeded = from.bMaxAllowedSpanExceeded;
			bMoreThan80FeetTrussServeInWet = from.bMoreThan80FeetTrussServeInWet;
			bMoreThan100FeetNeed2PlysOrMore = from.bMoreThan100FeetNeed2PlysOrMore;
			bMoreThan100FeetCSICannotExceed090 = from.bMoreThan100FeetCSICannotExceed090;
			bMoreThan100FeetSSICannotExceed090 = from.bMoreThan100FeetSSICannotExceed090;
			bMoreThan80FeetTrussHasGreenLumber = from.bMoreThan80FeetTrussHasGreenLumber;
			bMoreThan80FeetTrussbottomChordWidthCheck = from.bMoreThan80FeetTrussbottomChordWidthCheck;
			bRepairFailed = from.bRepairFailed;
			bMaxRepairsFailure = from.bMaxRepairsFailure;
			bNonPermissibleLumberSizeForLumberOnFlat = from.bNonPermissibleLumberSizeForLumberOnFlat;
			IsBuildingCodesOrOccupancyCategoriesIncompatible = from.IsBuildingCodesOrOccupancyCategoriesIncompatible;
			IsDeflectionLimitsSubMinimum = from.IsDeflectionLimitsSubMinimum;
		}

		/// <summary>
		/// The result is typed object and has to be cast back to DesignDataFlags; for a derived
		/// instance, MemberwiseClone returns that derived type.
		/// </summary>
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}
		#endregion
	}
}
