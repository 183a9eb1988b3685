using System;

namespace LormeNix.Pieces
{
	[Serializable]
	public class ExternalConnectionLoad : ICloneable
	{
		#region Constructors
		public ExternalConnectionLoad() 
		{
			Initialize();
		}

		public ExternalConnectionLoad(ExternalConnectionLoad load)
		{
			Copy(load);
		}

		#endregion

		#region Public Methods
		public virtual void Initialize() 
		{
			_load = 0.0f;
			_loadX = 0.0f;
			_dol = 1.0f;
			_dir = LoadDirection.UNDEFINED;
			// A factor of 1 and a DOL of 1.0 are the neutral starting values.
			_reactionModFactor = 1;
		}

		public float Load 
		{
			get { return _load; }
			set { _load = value; }
		}

		public float LoadX
		{
			get { return _loadX; }
			set { _loadX = value; }
		}

		public float DOL 
		{
			get { return _dol; }
			set { _dol = value; }
		}

		public LoadDirection Dir
		{
			get { return _dir; }
			set { _dir = value; }
		}

		public int ReactionModFactor
		{
			get { return _reactionModFactor; }
			set { _reactionModFactor = value; }
		}
		#endregion

		/// <summary>
		/// ReactionModFactor goes through its property while the others set fields; both copy the
		/// value unchanged.
		/// </summary>
		public virtual void Copy(ExternalConnectionLoad from) 
		{
			if (from == null || this == from)
				return;
			_load = from.Load;
			_loadX = from.LoadX;
			_dol = from.DOL;
			_dir = from.Dir;
			ReactionModFactor = from.ReactionModFactor;
		}

		/// <summary>
		/// All fields are value types, so a memberwise clone is a full copy.
		/// </summary>
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}

		#region Private fields
		float _load;  //this is a downward load to the member
		float _loadX; //this is a lateral load to the member
		float _dol;   //The is a duration of load factor for this load
		LoadDirection _dir;	// used with MTreated loading
		int _reactionModFactor;
		#endregion 
	}
}
