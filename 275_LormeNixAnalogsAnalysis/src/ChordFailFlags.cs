/*
 * Holds two immutable pass/fail markers for a chord: a stock length failure and an LSL length
 * overrun. Instances come from NewInstance or from a lazily created, shared all-false instance.
 * Instances are merged with the | operator.
 */
using System;

using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
	[Serializable]
	public sealed class ChordFailFlags : System.ICloneable, ISpecializedUndoRedoMementoSkip
	{
		private static ChordFailFlags defaultInstance = null;

		public static ChordFailFlags NewInstance(bool stockLengthFailed, bool lSLLengthExceeded) { return new ChordFailFlags(stockLengthFailed, lSLLengthExceeded); }

		public static ChordFailFlags DefaultInstance()
		{
			// The all-false instance is built on the first call, and every later call returns that
			// same object.
			if(defaultInstance == null) { defaultInstance = new ChordFailFlags(false, false); }

			return defaultInstance;
		}

		private readonly bool _stockLengthFailed = false;
		private readonly bool _lSLLengthExceeded = false;

		public bool IsStockLengthFailed { get { return _stockLengthFailed; } }
		public bool IsLSLLengthExceeded { get { return _lSLLengthExceeded; } }
		#region Constructors
		private ChordFailFlags(bool stockLengthFailed, bool lSLLengthExceeded)
		{
			this._stockLengthFailed = stockLengthFailed;
			this._lSLLengthExceeded = lSLLengthExceeded;
		}
		#endregion

		public object Clone()
		{
			// Returning the same object works as a copy because both fields are readonly and have
			// no setters.
			return this;
		}

		public static ChordFailFlags operator |(ChordFailFlags flags1, ChordFailFlags flags2)
		{
			// If flags2 has no flag set, flags1 is returned unchanged as the same reference.
			// Otherwise a new instance ORs the flags, so (true,false) | (false,true) gives a new
			// (true,true).
			if(flags2.IsStockLengthFailed || flags2.IsLSLLengthExceeded) { return ChordFailFlags.NewInstance(flags1.IsStockLengthFailed || flags2.IsStockLengthFailed, flags1.IsLSLLengthExceeded || flags2.IsLSLLengthExceeded); }

			return flags1;
		}
	}
}
