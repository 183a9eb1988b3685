using System;

namespace LormeNix.DesignData
{
	/// <summary>
	/// Maps a joint's members to their mirror counterparts. Both arrays have a fixed length of 50.
	/// </summary>
	[Serializable]
	public class JntMirror : ICloneable
	{
		#region Instance Variables
		private int _iJnt;
		private bool _bReal;
		private int[] _iMbrArray;
		private int[] _iSymmArray;
        
		#endregion

		#region Instance Properties


		public int iJnt
		{
			get
			{
				return _iJnt;
			}
			set
			{
				_iJnt = value;
			}
		}
		public bool bReal
		{
			get
			{
				return _bReal;
			}
			set
			{
				_bReal = value;
			}
		}
		public int[] iMbrArray
		{
			get
			{
				return _iMbrArray;
			}
			set
			{
				_iMbrArray = value;
			}
		}
		public int[] iSymmArray
		{
			get
			{
				return _iSymmArray;
			}
			set
			{
				_iSymmArray = value;
			}
		}
		#endregion

		#region Constructors


		public JntMirror()
		{
            Initialize();
		}

        /// <summary>
        /// Performs basic initialization of the properties of this instance.  The Initialize() method should set
        /// all value type instance variables to their expected default values.  Instance variables that reference
        /// a type that requires instantiation should be set to null.
        /// </summary>
        public virtual void Initialize() 
		{
			_iJnt	=	0;
			_bReal	=	false;
			_iMbrArray	=	new int[50];
			_iSymmArray	=	new int[50];

		}

        /// <summary>
        /// Copies the properties from another instance into this instance.
        /// </summary>
        /// <param name="from">The instance from which to copy the values to this instance</param>
        public virtual void Copy(JntMirror from)
        {
            if (from == null || this == from)
                return;
            _iJnt = from._iJnt;
            _bReal = from._bReal;
            // Copies this instance's array length from the source. The source arrays must be at
            // least as long, and neither side may be null.
            Array.Copy(from._iMbrArray, _iMbrArray, _iMbrArray.Length);
            Array.Copy(from._iSymmArray, _iSymmArray, _iSymmArray.Length);
        }
        /// <summary>
        /// Makes a deep copy of this instance which ensures no subordinate object are the same as those in the original instance.
        /// </summary>
        /// <returns>A non-shallow	 copy of this instance</returns>
        public virtual Object Clone()
        {
            JntMirror v = this.MemberwiseClone() as JntMirror;
            // The clone always gets 50 slots. A source array longer than 50, set through the
            // property, makes Array.Copy throw.
            v._iMbrArray = new int[50];
            Array.Copy(this._iMbrArray, v._iMbrArray, _iMbrArray.Length);
            v._iSymmArray = new int[50];
            Array.Copy(this._iSymmArray, v._iSymmArray, _iSymmArray.Length);
            return v;
        }
		#endregion

	}
}
