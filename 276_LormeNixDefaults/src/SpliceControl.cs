/*
 * Holds a truss's splice settings: a truss type, minimum lengths and distances, general flags, and
 * for each of twelve positions a bool, an Algorithm and a SpliceZones. The constructor calls
 * Initialize to set every field to its default and create one Algorithm and one SpliceZones per
 * position. Clone returns a new object with its own Algorithm and SpliceZones instances. Copy
 * instead writes a source's values into this object's existing instances, so references that other
 * code holds to them stay valid and see the new values.
 */
using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for SpliceControl.
	/// </summary>
	[Serializable]
	public class SpliceControl : ICloneable
	{
		/// <summary>
		/// Starts as SpliceTrussTypeEnum.ALL.
		/// </summary>
		private SpliceTrussTypeEnum _trsType;
		/// <summary>
		/// The three minimums and _minDistOfSplicesToJoints start at 0; nothing here checks their
		/// range or sign.
		/// </summary>
		private float _minSplLen;
		private float _minLbrLmt;
		private float _minLbrLmtOnFlat;
		private bool _lbrGtMax;
		/// <summary>
		/// All general flags start false.
		/// </summary>
		private bool _cntJntSpl;
		private bool _splSamePnl;
		private bool _IsReSpliceSavedTruss;
		private bool _IsSpliceDuringCutting;
		/// <summary>
		/// Each of the twelve positions has a flag here, an Algorithm below and a SpliceZones
		/// below, with matching name suffixes.
		/// </summary>
		private bool _splVerTop;
		private bool _splSlpTop;
		private bool _splHzTopPit;
		private bool _splHzTopHz;
		private bool _splVerBot;
		private bool _splSlpBot;
		private bool _splHzBotPit;
		private bool _splHzBotHz;
		private bool _splOnFlatTop;
		private bool _splOnFlatBot;
		private bool _splMetalWebTop;
		private bool _splMetalWebBot;
		/// <summary>
		/// One Algorithm per position, created by Initialize; Clone and Copy call methods on each,
		/// so every one is expected to be non-null.
		/// </summary>
		private Algorithm _algVerTop;
		private Algorithm _algSlpTop;
		private Algorithm _algHzTopPit;
		private Algorithm _algHzTopHz;
		private Algorithm _algVerBot;
		private Algorithm _algSlpBot;
		private Algorithm _algHzBotPit;
		private Algorithm _algHzBotHz;
		private Algorithm _algOnFlatTop;
		private Algorithm _algOnFlatBot;
		private Algorithm _algMetalWebTop;
		private Algorithm _algMetalWebBot;
		/// <summary>
		/// One SpliceZones per position, created by Initialize; like the Algorithm fields, Clone
		/// and Copy call methods on each.
		/// </summary>
		private SpliceZones _znVerTop;
		private SpliceZones _znSlpTop;
		private SpliceZones _znHzTopPit;
		private SpliceZones _znHzTopHz;
		private SpliceZones _znVerBot;
		private SpliceZones _znSlpBot;
		private SpliceZones _znHzBotPit;
		private SpliceZones _znHzBotHz;
		private SpliceZones _znOnFlatTop;
		private SpliceZones _znOnFlatBot;
		private SpliceZones _znMetalWebTop;
		private SpliceZones _znMetalWebBot;
		/// <summary>
		/// Copied by Copy and by MemberwiseClone like the other floats.
		/// </summary>
		private float _minDistOfSplicesToJoints;
	
		//PROPERTIES

		public SpliceTrussTypeEnum TrussType { get { return _trsType; } set { _trsType = value; } }
		/// <summary>
		/// Plain accessors with no validation; any float, including negatives, is stored as given.
		/// </summary>
		public float MinSplLen { get { return _minSplLen; } set { _minSplLen = value; } }
		public float MinLbrLmt { get { return _minLbrLmt; } set { _minLbrLmt = value; } }
		public float MinLbrLmtOnFlat { get { return _minLbrLmtOnFlat; } set { _minLbrLmtOnFlat = value; } }
		public float MinDistOfSplicesToJoints { get { return _minDistOfSplicesToJoints; } set { _minDistOfSplicesToJoints = value; } }
		public bool LbrGtMax { get { return _lbrGtMax; } set { _lbrGtMax = value; } }
		public bool CntJntSpl { get { return _cntJntSpl; } set { _cntJntSpl = value; } }
		public bool SplSamePnl { get { return _splSamePnl; } set { _splSamePnl = value; } }
		public bool IsSpliceDuringCutting { get { return _IsSpliceDuringCutting; } set { _IsSpliceDuringCutting = value; } }
		public bool IsReSpliceSavedTruss { get { return _IsReSpliceSavedTruss; } set { _IsReSpliceSavedTruss = value; } }
		public bool SplVerTop { get { return _splVerTop; } set { _splVerTop = value;  } }
		public bool SplSlpTop { get { return _splSlpTop; } set { _splSlpTop = value;  } }
		public bool SplHzTopPit { get { return _splHzTopPit; } set { _splHzTopPit = value;  } }
		public bool SplHzTopHz { get { return _splHzTopHz; } set { _splHzTopHz = value;  } }
		public bool SplVerBot { get { return _splVerBot; } set { _splVerBot = value;  } }
		public bool SplSlpBot { get { return _splSlpBot; } set { _splSlpBot = value;  } }
		public bool SplHzBotPit { get { return _splHzBotPit; } set { _splHzBotPit = value;  } }
		public bool SplHzBotHz { get { return _splHzBotHz; } set { _splHzBotHz = value;  } }
		public bool SplOnFlatTop { get { return _splOnFlatTop; } set { _splOnFlatTop = value;  } }
		public bool SplOnFlatBot { get { return _splOnFlatBot; } set { _splOnFlatBot = value;  } }
		public bool SplMetalWebTop { get { return _splMetalWebTop; } set { _splMetalWebTop = value;  } }
		public bool SplMetalWebBot { get { return _splMetalWebBot; } set { _splMetalWebBot = value;  } }

		/// <summary>
		/// The setters accept any reference, including null or an instance shared with another
		/// SpliceControl; Copy then writes through whatever instance is stored.
		/// </summary>
		public Algorithm AlgVerTop { get { return _algVerTop; } set { _algVerTop = value; } }
		public Algorithm AlgSlpTop { get { return _algSlpTop; } set { _algSlpTop = value; } }
		public Algorithm AlgHzTopPit { get { return _algHzTopPit; } set { _algHzTopPit = value; } }
		public Algorithm AlgHzTopHz { get { return _algHzTopHz; } set { _algHzTopHz = value; } }
		public Algorithm AlgVerBot { get { return _algVerBot; } set { _algVerBot = value; } }
		public Algorithm AlgSlpBot { get { return _algSlpBot; } set { _algSlpBot = value; } }
		public Algorithm AlgHzBotPit { get { return _algHzBotPit; } set { _algHzBotPit = value; } }
		public Algorithm AlgHzBotHz { get { return _algHzBotHz; } set { _algHzBotHz = value; } }
		public Algorithm AlgOnFlatTop { get { return _algOnFlatTop; } set { _algOnFlatTop = value; } }
		public Algorithm AlgMetalWebTop { get { return _algMetalWebTop; } set { _algMetalWebTop = value; } }
		public Algorithm AlgOnFlatBot { get { return _algOnFlatBot; } set { _algOnFlatBot = value; } }
		public Algorithm AlgMetalWebBot { get { return _algMetalWebBot; } set { _algMetalWebBot = value; } }

		/// <summary>
		/// Same as the Algorithm accessors: the stored instance is exactly what Clone and Copy
		/// later act on.
		/// </summary>
		public SpliceZones ZnVerTop { get { return _znVerTop; } set { _znVerTop = value; } }
		public SpliceZones ZnSlpTop { get { return _znSlpTop; } set { _znSlpTop = value; } }
		public SpliceZones ZnHzTopPit { get { return _znHzTopPit; } set { _znHzTopPit = value; } }
		public SpliceZones ZnHzTopHz { get { return _znHzTopHz; } set { _znHzTopHz = value; } }
		public SpliceZones ZnVerBot { get { return _znVerBot; } set { _znVerBot = value; } }
		public SpliceZones ZnSlpBot { get { return _znSlpBot; } set { _znSlpBot = value; } }
		public SpliceZones ZnHzBotPit { get { return _znHzBotPit; } set { _znHzBotPit = value; } }
		public SpliceZones ZnHzBotHz { get { return _znHzBotHz; } set { _znHzBotHz = value; } }
		public SpliceZones ZnOnFlatTop { get { return _znOnFlatTop; } set { _znOnFlatTop = value; } }
		public SpliceZones ZnOnFlatBot { get { return _znOnFlatBot; } set { _znOnFlatBot = value; } }
		public SpliceZones ZnMetalWebTop { get { return _znMetalWebTop; } set { _znMetalWebTop = value; } }
		public SpliceZones ZnMetalWebBot { get { return _znMetalWebBot; } set { _znMetalWebBot = value; } }


		/// <summary>
		/// Initialize is virtual, so a derived override runs here, before the derived class's own
		/// constructor body.
		/// </summary>
		public SpliceControl()
		{
			Initialize();
		}

		/// <summary>
		/// Assigns new Algorithm and SpliceZones objects instead of resetting the old ones, so
		/// instances read earlier through the properties are cut loose and keep their values.
		/// </summary>
		public virtual void Initialize()
		{
			_trsType = SpliceTrussTypeEnum.ALL;
			_minSplLen = 0;
			_minLbrLmt = 0;
			_minLbrLmtOnFlat = 0;
			_lbrGtMax = false;
			_cntJntSpl = false;
			_splSamePnl = false;
			_IsReSpliceSavedTruss = false;
			_IsSpliceDuringCutting = false;
			_splVerTop = false;
			_splSlpTop = false;
			_splHzTopPit = false;
			_splHzTopHz = false;
			_splVerBot = false;
			_splSlpBot = false;
			_splHzBotPit = false;
			_splHzBotHz = false;
			_splOnFlatTop = false;
			_splOnFlatBot = false;
			_splMetalWebTop = false;
			_splMetalWebBot = false;
			_algVerTop = new Algorithm();
			_algSlpTop = new Algorithm();
			_algHzTopPit = new Algorithm();
			_algHzTopHz = new Algorithm();
			_algVerBot = new Algorithm();
			_algSlpBot = new Algorithm();
			_algHzBotPit = new Algorithm();
			_algHzBotHz = new Algorithm();
			_algOnFlatTop = new Algorithm();
			_algOnFlatBot = new Algorithm();
			_algMetalWebTop = new Algorithm();
			_algMetalWebBot = new Algorithm();
			_znVerTop = new SpliceZones();
			_znSlpTop = new SpliceZones();
			_znHzTopPit = new SpliceZones();
			_znHzTopHz = new SpliceZones();
			_znVerBot = new SpliceZones();
			_znSlpBot = new SpliceZones();
			_znHzBotPit = new SpliceZones();
			_znHzBotHz = new SpliceZones();
			_znOnFlatTop = new SpliceZones();
			_znOnFlatBot = new SpliceZones();
			_znMetalWebTop = new SpliceZones();
			_znMetalWebBot = new SpliceZones();
			_minDistOfSplicesToJoints = 0f;
		}

		/// <summary>
		/// Create a deep copy of this object
		/// </summary>
		/// <returns>Reference to a new object, with the same property values as this</returns>
		public virtual object Clone()
		{
			// MemberwiseClone copies the enum, floats and bools, and copies the twenty-four
			// references, each replaced below with its own Clone result. Fields a derived class
			// adds stay shared unless its override replaces them.
			SpliceControl clone = (SpliceControl)this.MemberwiseClone();
			// Assigned through the properties, so the clone's fields, not this object's, receive
			// the new instances.
			clone.AlgHzBotHz = (Algorithm)this.AlgHzBotHz.Clone();
			clone.AlgHzBotPit = (Algorithm)this.AlgHzBotPit.Clone();
			clone.AlgHzTopHz = (Algorithm)this.AlgHzTopHz.Clone();
			clone.AlgHzTopPit = (Algorithm)this.AlgHzTopPit.Clone();
			clone.AlgMetalWebBot = (Algorithm)this.AlgMetalWebBot.Clone();
			clone.AlgMetalWebTop = (Algorithm)this.AlgMetalWebTop.Clone();
			clone.AlgOnFlatBot = (Algorithm)this.AlgOnFlatBot.Clone();
			clone.AlgOnFlatTop = (Algorithm)this.AlgOnFlatTop.Clone();
			clone.AlgSlpBot = (Algorithm)this.AlgSlpBot.Clone();
			clone.AlgSlpTop = (Algorithm)this.AlgSlpTop.Clone();
			clone.AlgVerBot = (Algorithm)this.AlgVerBot.Clone();
			clone.AlgVerTop = (Algorithm)this.AlgVerTop.Clone();
			clone.ZnHzBotHz = (SpliceZones)this.ZnHzBotHz.Clone();
			clone.ZnHzBotPit = (SpliceZones)this.ZnHzBotPit.Clone();
			clone.ZnHzTopHz = (SpliceZones)this.ZnHzTopHz.Clone();
			clone.ZnHzTopPit = (SpliceZones)this.ZnHzTopPit.Clone();
			clone.ZnMetalWebBot = (SpliceZones)this.ZnMetalWebBot.Clone();
			clone.ZnMetalWebTop = (SpliceZones)this.ZnMetalWebTop.Clone();
			clone.ZnOnFlatBot = (SpliceZones)this.ZnOnFlatBot.Clone();
			clone.ZnOnFlatTop = (SpliceZones)this.ZnOnFlatTop.Clone();
			clone.ZnSlpBot = (SpliceZones)this.ZnSlpBot.Clone();
			clone.ZnSlpTop = (SpliceZones)this.ZnSlpTop.Clone();
			clone.ZnVerBot = (SpliceZones)this.ZnVerBot.Clone();
			clone.ZnVerTop = (SpliceZones)this.ZnVerTop.Clone();
			return clone;
		}

		/// <summary>
		/// Copy the contents of the source object into this one
		/// </summary>
		public virtual void Copy(SpliceControl from)
		{
			// A null source, or this same object, leaves everything unchanged.
			if ((from != null) && (this != from))
			{
				// Value fields are assigned directly.
				_trsType = from.TrussType;
				_minSplLen = from.MinSplLen;
				_minLbrLmt = from.MinLbrLmt;
				_minLbrLmtOnFlat = from.MinLbrLmtOnFlat;
				_lbrGtMax = from.LbrGtMax;
				_cntJntSpl = from.CntJntSpl;
				_splSamePnl = from.SplSamePnl;
				_IsReSpliceSavedTruss = from.IsReSpliceSavedTruss;
				_IsSpliceDuringCutting = from.IsSpliceDuringCutting;
				_splVerTop = from.SplVerTop;
				_splSlpTop = from.SplSlpTop;
				_splHzTopPit = from.SplHzTopPit;
				_splHzTopHz = from.SplHzTopHz;
				_splVerBot = from.SplVerBot;
				_splSlpBot = from.SplSlpBot;
				_splHzBotPit = from.SplHzBotPit;
				_splHzBotHz = from.SplHzBotHz;
				_splOnFlatTop = from.SplOnFlatTop;
				_splOnFlatBot = from.SplOnFlatBot;
				_splMetalWebTop = from.SplMetalWebTop;
				_splMetalWebBot = from.SplMetalWebBot;
				// Each call copies into this object's own instance rather than taking the source's
				// reference, so after Copy the two objects still share no Algorithm or
				// SpliceZones.
				_algVerTop.Copy(from.AlgVerTop);
				_algSlpTop.Copy(from.AlgSlpTop);
				_algHzTopPit.Copy(from.AlgHzTopPit);
				_algHzTopHz.Copy(from.AlgHzTopHz);
				_algVerBot.Copy(from.AlgVerBot);
				_algSlpBot.Copy(from.AlgSlpBot);
				_algHzBotPit.Copy(from.AlgHzBotPit);
				_algHzBotHz.Copy(from.AlgHzBotHz);
				_algOnFlatTop.Copy(from.AlgOnFlatTop);
				_algOnFlatBot.Copy(from.AlgOnFlatBot);
				_algMetalWebTop.Copy(from.AlgMetalWebTop);
				_algMetalWebBot.Copy(from.AlgMetalWebBot);
				// The zones are copied the same way, in place.
				_znVerTop.Copy(from.ZnVerTop);
				_znSlpTop.Copy(from.ZnSlpTop);
				_znHzTopPit.Copy(from.ZnHzTopPit);
				_znHzTopHz.Copy(from.ZnHzTopHz);
				_znVerBot.Copy(from.ZnVerBot);
				_znSlpBot.Copy(from.ZnSlpBot);
				_znHzBotPit.Copy(from.ZnHzBotPit);
				_znHzBotHz.Copy(from.ZnHzBotHz);
				_znOnFlatTop.Copy(from.ZnOnFlatTop);
				_znOnFlatBot.Copy(from.ZnOnFlatBot);
				_znMetalWebTop.Copy(from.ZnMetalWebTop);
				_znMetalWebBot.Copy(from.ZnMetalWebBot);
				// Copied last; like the other values, it needs no ordering against the fields
				// above.
				_minDistOfSplicesToJoints = from.MinDistOfSplicesToJoints;
			}
		}
	}
}
