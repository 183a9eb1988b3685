/*
 * Holds an importance factor and two optional sets of allowable-stress adjustments. Copy writes
 * into existing AlmedexAllowStress objects when the target already has them, and clones the
 * source's objects when it does not. Either way, the two objects share no stress instances
 * afterwards. Clone makes a deep copy of both stress sets.
 */
using System;

namespace LormeNix.Defaults
{
	[Serializable]
	public abstract class AlmedexStressModificationFactors
	{
		private float            _fImportance;
		private AlmedexAllowStress   _loadSharing;
		private AlmedexAllowStress   _wetService;
	
		public float             fImportance
		{
			get {return _fImportance;}
			set {_fImportance = value;}
		}
		
		public AlmedexAllowStress    loadSharing
		{
			get {return _loadSharing;}
			set {_loadSharing = value;}
		}
		
		public AlmedexAllowStress    wetService
		{
			get {return _wetService;}
			set {_wetService = value;}
		}
		
		#region Constructors
		public AlmedexStressModificationFactors()
		{
			Initialize();
		}
		#endregion
		#region Methods
		#region Virtual Methods
		public virtual void Initialize()
		{
			fImportance        = 0.0f;
			loadSharing        = null;
			wetService         = null;
		}
		#region IClone Members
		#region Virtual Methods
		public virtual void Copy(AlmedexStressModificationFactors from)
		{
			if (from == null)
			{
				return;
			}
			if (this == from)
			{
				return;
			}
			
			fImportance = from.fImportance;
			// A null source entry clears the target entry.
			if (from.loadSharing == null)
			{
				loadSharing = null;
			}
			else
			{
				// With no existing object, the target gets a clone of the source's object. With
				// one, it is overwritten in place, so other holders of that object see the new
				// values.
				if (loadSharing == null)
				{
					loadSharing = (AlmedexAllowStress)from.loadSharing.Clone();
				}
				else
				{
					loadSharing.Copy(from.loadSharing);
				}
			}
			if (from.wetService == null)
			{
				wetService = null;
			}
			else
			{
				if (wetService == null)
				{
					wetService  = (AlmedexAllowStress)from.wetService.Clone();
				}
				else
				{
					wetService.Copy(from.wetService);
				}
			}
		}
		#endregion
		#region Implementation of ICloneable
		public virtual object Clone()
		{
			AlmedexStressModificationFactors newTimberDesignProperties = (AlmedexStressModificationFactors)MemberwiseClone();
			
			// Both stress sets must be non-null here, because Clone is called on each one without
			// a null check.
			newTimberDesignProperties.loadSharing  = (AlmedexAllowStress)loadSharing.Clone();
			newTimberDesignProperties.wetService   = (AlmedexAllowStress)wetService.Clone();
			return newTimberDesignProperties;
		}
		#endregion
		#endregion
		#endregion
		#endregion
	}
}
