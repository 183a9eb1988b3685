/*
 * Holds ten float stress and modulus values that derived types fill in. The constructor zeroes
 * them through the virtual Initialize. Copy overwrites every value from another instance, and
 * Clone makes a memberwise duplicate. Because every field is a float, both Copy and Clone leave
 * the two objects fully independent.
 */
using System;

namespace LormeNix.Defaults
{
	[Serializable]
	public abstract class AlmedexAllowStress : ICloneable
	{
		private float            _fFb;
		private float            _fFt;
		private float            _fFtp;
		private float            _fFv;
		private float            _fFcp;
		private float            _fFc;
		private float            _fE;
		private float            _fEmin;
		private float            _fE05;
		private float            _fFgt;
	
		public float             fFb
		{
			get {return _fFb;}
			set {_fFb = value;}
		}
		
		public float             fFt
		{
			get {return _fFt;}
			set {_fFt = value;}
		}
		
		public float             fFtp
		{
			get {return _fFtp;}
			set {_fFtp = value;}
		}
		
		public float             fFv
		{
			get {return _fFv;}
			set {_fFv = value;}
		}
		
		public float             fFcp
		{
			get {return _fFcp;}
			set {_fFcp = value;}
		}
		
		public float             fFc
		{
			get {return _fFc;}
			set {_fFc = value;}
		}
		
		public float             fE
		{
			get {return _fE;}
			set {_fE = value;}
		}
		
		public float             fEmin
		{
			get {return _fEmin;}
			set {_fEmin = value;}
		}
		
		public float             fE05
		{
			get {return _fE05;}
			set {_fE05 = value;}
		}
		
		public float             fFgt
		{
			get {return _fFgt;}
			set {_fFgt = value;}
		}
		
		#region Constructors
		/// <summary>
		/// Initialize is virtual and is called from this constructor, so an override runs before
		/// the body of any derived constructor.
		/// </summary>
		public AlmedexAllowStress()
		{
			Initialize();
		}
		#endregion
		#region Methods
		#region Virtual Methods
		public virtual void Initialize()
		{
			fFb    = 0.0f;
			fFt    = 0.0f;
			fFtp   = 0.0f;
			fFv    = 0.0f;
			fFcp   = 0.0f;
			fFc    = 0.0f;
			fE     = 0.0f;
			fEmin  = 0.0f;
			fE05   = 0.0f;
			fFgt   = 0.0f;
		}
		#region IClone Members
		#region Virtual Methods
		/// <summary>
		/// A null source and copying onto itself both return at once, leaving every value
		/// unchanged.
		/// </summary>
		public virtual void Copy(AlmedexAllowStress from)
		{
			if (from == null)
			{
				return;
			}
			if (this == from)
			{
				return;
			}
			fFb    = from.fFb;
			fFt    = from.fFt;
			fFtp   = from.fFtp;
			fFv    = from.fFv;
			fFcp   = from.fFcp;
			fFc    = from.fFc;
			fE     = from.fE;
			fEmin  = from.fEmin;
			fE05   = from.fE05;
			fFgt   = from.fFgt;
		}
		#endregion
		#region Implementation of ICloneable
		/// <summary>
		/// All fields here are value types, so the memberwise copy shares no state with the source.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
		#endregion
		#endregion
		#endregion
		#endregion
	}
}
