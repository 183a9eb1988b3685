/*
 * Stores the general truss design flags and one integer continuity code. A design info object
 * forwards several of its properties to this object. The constructor and the deserialization
 * constructor both reset every value through Initialize. Copy overwrites all twelve values from
 * another instance, and Clone makes a memberwise duplicate. Serialization writes fields through
 * SerializationHelper.GetFieldData and reads them back through SetFields.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public abstract class AlmedexGeneralPreferences : ICloneable, ISerializable
	{
		private Int32            _continuityCode;
		private Boolean          _designDeflection;
		private Boolean          _checkStockLength;
		private Boolean          _stepLumber;
		/// <summary>
		/// These five flags share one declaration. Each one still has its own property, and
		/// Initialize and Copy handle each of them.
		/// </summary>
		private Boolean			 _wetService, _longSpanDesign, _pinnedSplices, _spliceLocationsNeedChecking, _revertPinnedSplices;
		private Boolean          _pinnedFieldSplices;
		private Boolean          _ignorePartNumberForTimberContinuity;
		private Boolean          _useShearForceForLumberCycling;

		#region Properties
		public Boolean           DesignDeflection
		{
			get { return _designDeflection; }
			set { _designDeflection = value; }
		}

		public Boolean           CheckStockLength
		{
			get { return _checkStockLength; }
			set { _checkStockLength = value; }
		}
		
		public Boolean           WetService
		{
			get { return _wetService; }
			set { _wetService = value; }
		}
	
		public Boolean           LongSpanDesign
		{
			get { return _longSpanDesign; }
			set { _longSpanDesign = value; }
		}

		public Boolean			 PinnedSplices
		{
			get { return this._pinnedSplices; }
			set { this._pinnedSplices = value; }
		}

		public Boolean SpliceLocationsNeedChecking
		{
			get { return _spliceLocationsNeedChecking; }
			set { _spliceLocationsNeedChecking = value; }
		}

		public Boolean RevertPinnedSplices
		{
			get { return _revertPinnedSplices; }
			set { _revertPinnedSplices = value; }
		}

		public Boolean			 PinnedFieldSplices
		{
			get { return this._pinnedFieldSplices; }
			set { this._pinnedFieldSplices = value; }
		}

		public Boolean           StepLumber
		{
			get { return _stepLumber; }
			set { _stepLumber = value; }
		}

		public Int32             ContinuityCode
		{
			get { return _continuityCode; }
			set { _continuityCode = value; }
		}

		public Boolean IgnorePartNumberForTimberContinuity
		{
			get { return _ignorePartNumberForTimberContinuity; }
			set { _ignorePartNumberForTimberContinuity = value; }
		}

		public Boolean			 UseShearForceForLumberCycling
		{
			get { return _useShearForceForLumberCycling; }
			set { _useShearForceForLumberCycling = value; }
		}
		#endregion
		#region Methods
		/// <summary>
		/// Initialize is called from both constructors, so a new or deserialized instance starts
		/// with every flag false and ContinuityCode set to 0.
		/// </summary>
		public virtual void Initialize()
		{
			ContinuityCode = 0;
			DesignDeflection = false;
			CheckStockLength = false;
			WetService = false;
			LongSpanDesign = false;
			PinnedSplices = false;
			PinnedFieldSplices = false;
			StepLumber = false;
			IgnorePartNumberForTimberContinuity = false;
			UseShearForceForLumberCycling = false;
			SpliceLocationsNeedChecking = false;
			RevertPinnedSplices = false;
		}

		/// <summary>
		/// Initialize is virtual, so an override runs before the derived constructor's body.
		/// </summary>
		public AlmedexGeneralPreferences()
		{
			Initialize();
		}

		#region Implementation of ICloneable
		/// <summary>
		/// The fields declared here are all Int32 or Boolean, so the memberwise clone shares no
		/// state with the source.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
		#endregion
		#region IClone Members
		/// <summary>
		/// Values are assigned through the property setters, so any setter logic in this class runs
		/// on each copy.
		/// </summary>
		public virtual void Copy(AlmedexGeneralPreferences from)
		{
			if (from == null)
			{
				return;
			}
			// The equality operator is not overloaded here, so this compares references and skips
			// copying onto itself.
			if (this == from)
			{
				return;
			}

			this.ContinuityCode                = from.ContinuityCode;
			this.DesignDeflection              = from.DesignDeflection;
			this.CheckStockLength              = from.CheckStockLength;
			this.WetService                    = from.WetService;
			this.LongSpanDesign                = from.LongSpanDesign;
			this.PinnedSplices                 = from.PinnedSplices;
			this.PinnedFieldSplices            = from.PinnedFieldSplices;
			this.StepLumber                    = from.StepLumber;
			this.IgnorePartNumberForTimberContinuity = from.IgnorePartNumberForTimberContinuity;
			this.UseShearForceForLumberCycling = from.UseShearForceForLumberCycling;
			this.SpliceLocationsNeedChecking   = from.SpliceLocationsNeedChecking;
			this.RevertPinnedSplices           = from.RevertPinnedSplices;
		}

		#endregion
		#endregion
		#region ISerializable Members
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			this.GetObjectData(info, context);
		}
		/// <summary>
		/// Derived types override this hook to change what is written. The explicit interface
		/// member always calls it.
		/// </summary>
		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}
		/// <summary>
		/// Resetting before SetFields means any field the stream leaves out keeps its default value
		/// rather than an undefined one.
		/// </summary>
		protected AlmedexGeneralPreferences(SerializationInfo info, StreamingContext context)
		{
			this.Initialize();
			SerializationHelper.SetFields(this, info, context);
		}
		#endregion
	}
}
