using LormeNix.EngineeringApp;

namespace LormeNix.DesignData
{
	/// <summary>
	/// Per-member settings of a joint type. The bite arrays have 34 slots and there are always two
	/// cover entries.
	/// </summary>
	[System.Serializable]
	public sealed class JTypeMember : IJTypeMember, System.ICloneable
	{
		#region Instance Variables
		private string _szCode;
		private short _iType;
		private short _iMin_bite;
		private short _iSetup_routine_no;
		private short[] _iMin_Bite;
		private short[] _iMiMin_Bite;
		private short _bReduced;
		private short _iRoutine_no;
		private short _iGrip_routine_no;
		private short _iMetal_routine_no;
		private MemberCover[] _cover;
		private int _iPerimViol;
		private float _fPerimViolTol;
		#endregion

		#region Instance Properties

		public string szCode
		{
			get
			{
				return _szCode;
			}
			set
			{
				_szCode = value;
			}
		}
		public short iType
		{
			get
			{
				return _iType;
			}
			set
			{
				_iType = value;
			}
		}
		public short iMin_bite
		{
			get
			{
				return _iMin_bite;
			}
			set
			{
				_iMin_bite = value;
			}
		}
		public short iSetup_routine_no
		{
			get
			{
				return _iSetup_routine_no;
			}
			set
			{
				_iSetup_routine_no = value;
			}
		}
		public short[] iMin_Bite
		{
			get
			{
				return _iMin_Bite;
			}
			set
			{
				_iMin_Bite = value;
			}
		}
		public short[] iMiMin_Bite
		{
			get
			{
				return _iMiMin_Bite;
			}
			set
			{
				_iMiMin_Bite = value;
			}
		}
		public short bReduced
		{
			get
			{
				return _bReduced;
			}
			set
			{
				_bReduced = value;
			}
		}
		public short iRoutine_no
		{
			get
			{
				return _iRoutine_no;
			}
			set
			{
				_iRoutine_no = value;
			}
		}
		public short iGrip_routine_no
		{
			get
			{
				return _iGrip_routine_no;
			}
			set
			{
				_iGrip_routine_no = value;
			}
		}
		public short iMetal_routine_no
		{
			get
			{
				return _iMetal_routine_no;
			}
			set
			{
				_iMetal_routine_no = value;
			}
		}
		public MemberCover[] cover
		{
			get
			{
				return _cover;
			}
			set
			{
				_cover = value;
			}
		}
        public int iPerimViol
        {
            get
            {
                return _iPerimViol;
            }
            set
            {
                _iPerimViol = value;
            }
        }
        public float fPerimViolTol
        {
            get
            {
                return _fPerimViolTol;
            }
            set
            {
                _fPerimViolTol = value;
            }
        }
		#endregion

		#region Constructors

		public static JTypeMember NewInstance()
		{
			JTypeMember v = new JTypeMember();
			v.Initialize();
			return v;
		}

		private JTypeMember()
		{
		}

		/// <summary>
		/// Performs basic initialization of the properties of this instance.  The Initialize() method should set
		/// all value type instance variables to their expected default values.  Instance variables that reference
		/// a type that requires instantiation should be set to null.
		/// </summary>
		public void Initialize()
		{
			_szCode	=	"";
			_iType	=	0;
			_iMin_bite	=	0;
			_iSetup_routine_no	=	0;
			_iMin_Bite	=	new short[34];
			_iMiMin_Bite	=	new short[34];
			_bReduced	=	0;
			_iRoutine_no	=	0;
			_iGrip_routine_no	=	0;
			_iMetal_routine_no	=	0;
			// Exactly two covers exist, and Copy reads and writes slots 0 and 1 without checking
			// the length.
			_cover = new MemberCover[2] { MemberCover.DefaultInstance(), MemberCover.DefaultInstance() };
			_iPerimViol  = 0;
            _fPerimViolTol = 0;
        }
		#endregion

		#region Public methods
		/// <summary>
		/// Copies the properties from another instance into this instance.
		/// </summary>
		/// <param name="from">The instance from which to copy the values to this instance</param>
		public void Copy(JTypeMember from)
		{
			if (from == null || this == from)
				return;
			// Throws if the source code string is null.
			_szCode	=	string.Copy(from._szCode);
			_iType	=	from._iType;
			_iMin_bite	=	from._iMin_bite;
			_iSetup_routine_no	=	from._iSetup_routine_no;
			System.Array.Copy(from._iMin_Bite, _iMin_Bite, _iMin_Bite.Length);
			System.Array.Copy(from._iMiMin_Bite, _iMiMin_Bite, _iMiMin_Bite.Length);
			_bReduced	=	from._bReduced;
			_iRoutine_no	=	from._iRoutine_no;
			_iGrip_routine_no	=	from._iGrip_routine_no;
			_iMetal_routine_no	=	from._iMetal_routine_no;
			// The covers are cloned, so the two instances never share a cover object.
			_cover[0] = (MemberCover) from._cover[0].Clone();
			_cover[1] = (MemberCover) from._cover[1].Clone();
			_iPerimViol		=	from._iPerimViol;
            _fPerimViolTol  =   from._fPerimViolTol;
		}

		/// <summary>
		/// Makes a deep copy of this instance which ensures no subordinate object are the same as those in the original instance.
		/// </summary>
		/// <returns>A non-shallow	 copy of this instance</returns>
		public object Clone()
		{
			JTypeMember v = this.MemberwiseClone() as JTypeMember;			
			v._iMin_Bite	=	new short[34];
			System.Array.Copy(_iMin_Bite, v._iMin_Bite, _iMin_Bite.Length);
			v._iMiMin_Bite	=	new short[34];
			System.Array.Copy(_iMiMin_Bite, v._iMiMin_Bite, _iMiMin_Bite.Length);
			v._cover = new MemberCover[_cover.Length];
      		for (int i = 0; i < _cover.Length; i++)
			{
				v._cover[i] =  (MemberCover)_cover[i].Clone();
			}
			return v;
		}
		#endregion
	}
}
