/*
 * Holds one record of short-valued settings, fixed-length short arrays and a list of JTypeMember
 * entries, with ways to create, copy, clone and serialize it. Instances come from NewInstance,
 * which runs Initialize to size the arrays at 18 and 34 and start an empty member list, or from
 * the deserialization constructor. Binary serialization goes through SerializationHelper. Streams
 * holding a member array plus a count are staged in non-serialized temporary fields and turned
 * into the list when OnDeserialization runs. The nMbrs property resizes the member list rather
 * than storing a count.
 */
using LormeNix.EngineeringApp;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.DesignData
{
	/// <summary>
	/// With Serializable and ISerializable together, the runtime calls GetObjectData when writing
	/// and the (SerializationInfo, StreamingContext) constructor when reading.
	/// IDeserializationCallback lets the whole graph finish before the legacy member list is built.
	/// </summary>
	[Serializable]
	public sealed class JType : IJType, ICloneable, ISerializable, IDeserializationCallback
	{
		#region Instance Variables
		private string _szAcronym;
		private string _cName;
		private string _szDescrip;
		private short[] _iOrientation;
		private short _iGroup;
		private short _iOrient_before_plate;
		private short _iMin_PltGrp;
		private short _bApply_chord_bite;
		private short[] _iMin_plate;
		private short[] _iMi2Min_plate;
		private short[] _iPref_type;
		private short _bXasym;
		private short _bYasym;
		private short _bInvert;
		private short _iMoment;
		private short _bStepxy;
		private short _bSymmflag;
		/// <summary>
		/// Backing list for both member and nMbrs; Initialize and SetNumMembers keep it non-null,
		/// but the member setter accepts any list, including null.
		/// </summary>
		private List<JTypeMember> _members;
		private short _bPerimViol;
		private int _iPerimViolOrient;
		#endregion

		#region Instance Properties

		public string szAcronym
		{
			get
			{
				return _szAcronym;
			}
			set
			{
				_szAcronym = value;
			}
		}
		public string cName
		{
			get
			{
				return _cName;
			}
			set
			{
				_cName = value;
			}
		}
		public string szDescrip
		{
			get
			{
				return _szDescrip;
			}
			set
			{
				_szDescrip = value;
			}
		}
		public short[] iOrientation
		{
			get
			{
				return _iOrientation;
			}
			set
			{
				_iOrientation = value;
			}
		}
		public short iGroup
		{
			get
			{
				return _iGroup;
			}
			set
			{
				_iGroup = value;
			}
		}
		public short iOrient_before_plate
		{
			get
			{
				return _iOrient_before_plate;
			}
			set
			{
				_iOrient_before_plate = value;
			}
		}
		public short iMin_PltGrp
		{
			get
			{
				return _iMin_PltGrp;
			}
			set
			{
				_iMin_PltGrp = value;
			}
		}
		public short bApply_chord_bite
		{
			get
			{
				return _bApply_chord_bite;
			}
			set
			{
				_bApply_chord_bite = value;
			}
		}
		public short[] iMin_plate
		{
			get
			{
				return _iMin_plate;
			}
			set
			{
				_iMin_plate = value;
			}
		}
		public short[] iMi2Min_plate
		{
			get
			{
				return _iMi2Min_plate;
			}
			set
			{
				_iMi2Min_plate = value;
			}
		}
		public short[] iPref_type
		{
			get
			{
				return _iPref_type;
			}
			set
			{
				_iPref_type = value;
			}
		}
		public short bXasym
		{
			get
			{
				return _bXasym;
			}
			set
			{
				_bXasym = value;
			}
		}
		public short bYasym
		{
			get
			{
				return _bYasym;
			}
			set
			{
				_bYasym = value;
			}
		}
		public short bInvert
		{
			get
			{
				return _bInvert;
			}
			set
			{
				_bInvert = value;
			}
		}
		public short iMoment
		{
			get
			{
				return _iMoment;
			}
			set
			{
				_iMoment = value;
			}
		}
		public short bStepxy
		{
			get
			{
				return _bStepxy;
			}
			set
			{
				_bStepxy = value;
			}
		}
		public short bSymmflag
		{
			get
			{
				return _bSymmflag;
			}
			set
			{
				_bSymmflag = value;
			}
		}
		/// <summary>
		/// Reads the list size narrowed to short and, when set, grows or trims the list through
		/// SetNumMembers, so writing a value changes which JTypeMember objects exist.
		/// </summary>
		public short nMbrs
		{
			get
			{
				return (short)_members.Count;
			}
			set
			{
				SetNumMembers(value);
			}
		}
        public short bPerimViol
        {
            get
            {
                return _bPerimViol;
            }
            set
            {
                _bPerimViol = value;
            }
        }
        public int iPerimViolOrient
        {
            get
            {
                return _iPerimViolOrient;
            }
            set
            {
                _iPerimViolOrient = value;
            }
        }
        /// <summary>
        /// Exposes the same list through the interface; IEnumerable&lt;T&gt; covariance lets a
        /// List&lt;JTypeMember&gt; be returned as IEnumerable&lt;IJTypeMember&gt; without building
        /// a new collection.
        /// </summary>
        IEnumerable<IJTypeMember> IJType.member
        {
            get
            {
                return member;
            }
        }
		public List<JTypeMember> member
        {
            get { return _members; }
            set { _members = value; }
        }



		#endregion

		#region Constructors

		/// <summary>
		/// The parameterless constructor is private, so outside deserialization this is the only
		/// way to get an instance, and it always comes back initialized.
		/// </summary>
		public static JType NewInstance()
		{
			JType v = new JType();
			v.Initialize();
			return v;
		}

		private JType()
		{
		}


        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info">Serialization information used to complete the deserialization</param>
        /// <param name="context">Streaming context used to complete the deserialization</param>
        public JType(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);

            //Special case for old versions containing an array and a counter
            if (SerializationHelper.ContainsName(info, "_member") && SerializationHelper.ContainsName(info, "_nMbrs"))
            {
                // The list is not built here but in OnDeserialization, which runs after the whole
                // object graph has been read.
                _tmpNumMembers = info.GetInt16("_nMbrs");
                _tmpMembers = info.GetValue("_member", typeof(object)) as JTypeMember[];
            }
        }

		/// <summary>
		/// Performs basic initialization of the properties of this instance.  The Initialize() method should set
		/// all value type instance variables to their expected default values.  Instance variables that reference
		/// a type that requires instantiation should be set to null.
		/// </summary>
		public void Initialize()
		{
			_szAcronym		=	"";
			_cName			=	"";
			_szDescrip		=	"";
			// These lengths matter to Copy, which writes into this instance's existing arrays by
			// their own length.
			_iOrientation	=	new short[18];
			_iGroup			=	0;
			_iOrient_before_plate	=	0;
			_iMin_PltGrp	=	0;
			_bApply_chord_bite	=	0;
			_iMin_plate		=	new short[34];
			_iMi2Min_plate	=	new short[34];
			_iPref_type		=	new short[34];
			_bXasym			=	0;
			_bYasym			=	0;
			_bInvert		=	0;
			_iMoment		=	0;
			_bStepxy		=	0;
			_bSymmflag		=	0;
			// Setting nMbrs to 0 goes through SetNumMembers, which replaces the list with a new
			// empty one.
			nMbrs			=	0;
			_bPerimViol	=	0;
			_iPerimViolOrient	=	0;
		}
        #endregion

        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
        #region Old Style Legacy Serialization
        /// <summary>
        /// If there are temporary fields to hold, don't forget to initialize them
        /// </summary>
        [NonSerialized]
        private short _tmpNumMembers;
        [NonSerialized]
        private JTypeMember[] _tmpMembers;


        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (_tmpMembers != null)
            {
                // Take keeps the first _tmpNumMembers entries: an array of 10 with a count of 3
                // gives a list of 3, a count above the array length keeps the whole array, and a
                // count of 0 or less gives an empty list.
                _members = new List<JTypeMember>(_tmpMembers.Take(_tmpNumMembers));
                // Clearing the staged array means a repeated callback leaves the list as it is.
                _tmpMembers = null;
            }
        }
        #endregion
        

		#region Public Methods
		/// <summary>
		/// Copies the properties from another instance into this instance.
		/// </summary>
		/// <param name="from">The instance from which to copy the values to this instance</param>
		public void Copy(JType from)
		{
			// A null source or a copy onto itself leaves this instance unchanged.
			if (from == null || this == from)
				return;
			// string.Copy throws on a null string, so the source's three text fields must be set.
			_szAcronym		= string.Copy(from._szAcronym);
			_cName			= string.Copy(from._cName);
			_szDescrip		= string.Copy(from._szDescrip);
			// Array.Copy copies as many elements as this instance's array holds, so both source
			// and destination need arrays at least that long.
			System.Array.Copy(from._iOrientation, _iOrientation, _iOrientation.Length);
			_iGroup			=	from._iGroup;
			_iOrient_before_plate	=	from._iOrient_before_plate;
			_iMin_PltGrp		=	from._iMin_PltGrp;
			_bApply_chord_bite	=	from._bApply_chord_bite;
			System.Array.Copy(from._iMin_plate, _iMin_plate, _iMin_plate.Length);
			System.Array.Copy(from._iMi2Min_plate, _iMi2Min_plate, _iMi2Min_plate.Length);
			System.Array.Copy(from._iPref_type, _iPref_type, _iPref_type.Length);
			_bXasym			=	from._bXasym;
			_bYasym			=	from._bYasym;
			_bInvert		=	from._bInvert;
			_iMoment		=	from._iMoment;
			_bStepxy		=	from._bStepxy;
			_bSymmflag		=	from._bSymmflag;
			nMbrs			=	from.nMbrs;
            bPerimViol	=	from.bPerimViol;
            iPerimViolOrient = from._iPerimViolOrient;
			// The list is rebuilt with new members copied one by one, so no JTypeMember is shared
			// with the source; this replaces the list that setting nMbrs produced just above.
			member	=	new List<JTypeMember>();
			for(int i=0; i<from.member.Count; i++)
			{
				member.Add(JTypeMember.NewInstance());
				member[i].Copy(from.member[i]);
			}
		}

		/// <summary>
		/// Makes a deep copy of this instance which ensures no subordinate object are the same as those in the original instance.
		/// </summary>
		/// <returns>A non-shallow	 copy of this instance</returns>
		public object Clone()
		{
			// MemberwiseClone shares the arrays and the list with the original, so each one is
			// replaced below; strings stay shared since they are immutable.
			JType v = (JType)this.MemberwiseClone();
			v.iOrientation = new short[18];
			for(int i=0; i<iOrientation.Length; i++)
			{
				v.iOrientation[i] = iOrientation[i];
			}
			v.iMin_plate = new short[34];
			for(int i=0; i<_iMi2Min_plate.Length; i++)
			{
				v.iMin_plate[i] = iMin_plate[i];
			}
			v.iMi2Min_plate = new short[34];
			for(int i=0; i<_iMi2Min_plate.Length; i++)
			{
				v.iMi2Min_plate[i] = iMi2Min_plate[i];
			}
			v.iPref_type = new short[34];
			for(int i=0; i<_iPref_type.Length; i++)
			{
				v.iPref_type[i] = iPref_type[i];
			}
			// Each member is cloned through JTypeMember.Clone, giving the copy its own member
			// objects in the same order.
			v.member = new List<JTypeMember>();
			for(int i=0; i<member.Count; i++)
			{
				v.member.Add((JTypeMember)member[i].Clone());
			}
			return v;
		}


		/// <summary>
		/// Resizes the list toward count: with 3 members, count 5 appends two new initialized
		/// members and count 1 keeps only the first. A null list or a count of 0 starts over with
		/// an empty list, discarding existing members.
		/// </summary>
		private void SetNumMembers(int count)
		{
			if (_members == null || count == 0)
			{
				_members = new List<JTypeMember>();
			}
			if (_members.Count > count)
			{
				// GetRange returns a new list, so a list obtained earlier from member keeps its
				// old entries. A negative count also reaches this branch, and GetRange then throws
				// ArgumentOutOfRangeException.
				_members = _members.GetRange(0, count);
			}
			else if (_members.Count < count)
			{
				for(int i=_members.Count; i<count;++i)
				{
					_members.Add(JTypeMember.NewInstance());
				}
			}
		}
		#endregion
	}
}
