using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Pieces;
using System;
using System.Runtime.Serialization;
using UnitUtil = LormeNix.Foundation.Units.UnitConversionUtil;

namespace LormeNix.DesignData
{
    /// <summary>
    /// Per-joint member data. Only the lumber index, member type, the two outlines, the treatment
    /// factor and the member reference are written when serialized; every other field comes back as
    /// its default.
    /// </summary>
    [Serializable]
    public class JntMem : ICloneable, ISerializable, ICrossStreamSerialization
    {
        #region Instance Variables

        [NonSerialized]
        private float _fDepth;
        [NonSerialized]
        private float _fThick;
        [NonSerialized]
        private bool _bWet;
        private int _iLumber_index;
        private MemberType _iMember_type;
        [NonSerialized]
        private float _fAngle;
        /// <summary>
        /// Lazily created by its property, and set to null during serialization when empty, so it
        /// may be null here.
        /// </summary>
        private Polygon2D _reduced_member_poly;
        private Polygon2D _full_member_poly;
        private Member _mtp;
        /// <summary>
        /// Not serialized, so the chain from this member is lost after a round trip and must be
        /// rebuilt.
        /// </summary>
        [NonSerialized]
        private JntMem _next_mem;
        private float _treatmentFactor;
        [NonSerialized]
        private float _fcpTreatmentFactor;
        [NonSerialized]
        private float _fcTreatmentFactor;
        [NonSerialized]
        private float _fc;
        [NonSerialized]
        private float _fcp;
        [NonSerialized]
        private float _fAreaReqTriage;
        [NonSerialized]
        private bool _isChord;
        #endregion

        #region Instance Properties


        public float fDepth
        {
            get { return _fDepth; }
            set { _fDepth = value; }
        }
        public float fThick
        {
            get { return _fThick; }
            set { _fThick = value; }
        }
        public bool bWet
        {
            get { return _bWet; }
            set { _bWet = value; }
        }
        public int iLumber_index
        {
            get { return _iLumber_index; }
            set { _iLumber_index = value; }
        }
        public MemberType iMember_type
        {
            get { return _iMember_type; }
            set { _iMember_type = value; }
        }
        public float fAngle
        {
            get { return _fAngle; }
            set { _fAngle = value; }
        }
        /// <summary>
        /// Never returns null; an empty outline is created on first read, so the field can be null
        /// after deserializing an object saved with an empty outline.
        /// </summary>
        public Polygon2D reduced_member_poly
        {
            get
            {
                if (_reduced_member_poly == null)
                {
                    _reduced_member_poly = new Polygon2D();
                }
                return _reduced_member_poly;
            }
            set { _reduced_member_poly = value; }
        }
        public Polygon2D full_member_poly
        {
            get
            {
                if (_full_member_poly == null)
                {
                    _full_member_poly = new Polygon2D();
                }
                return _full_member_poly;
            }
            set { _full_member_poly = value; }
        }
        public Member mtp
        {
            get { return _mtp; }
            set { _mtp = value; }
        }

        public JntMem next_mem
        {
            get { return _next_mem; }
            set { _next_mem = value; }
        }

        public float treatmentFactor
        {
            get { return _treatmentFactor; }
            set { _treatmentFactor = value; }
        }

        public float fcpTreatmentFactor
        {
            get { return _fcpTreatmentFactor; }
            set { _fcpTreatmentFactor = value; }
        }

        public float fcTreatmentFactor
        {
            get { return _fcTreatmentFactor; }
            set { _fcTreatmentFactor = value; }
        }

        public float fc
        {
            get { return _fc; }
            set { _fc = value; }
        }

        public float fcp
        {
            get { return _fcp; }
            set { _fcp = value; }
        }

        public float fAreaReqTriage
        {
            get { return _fAreaReqTriage; }
            set { _fAreaReqTriage = value; }
        }

        public bool isChord
        {
            get { return _isChord; }
            set { _isChord = value; }
        }
        #endregion

        #region Constructors


        public JntMem()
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
            _fDepth = 0;
            _fThick = 0;
            _bWet = false;
            _iLumber_index = 0;
            // -1 is outside the normal enum values and marks a member type that has not been set
            // yet.
            _iMember_type = (MemberType)(-1);
            _fAngle = 0;
            _reduced_member_poly = new Polygon2D();
            _full_member_poly = new Polygon2D();
            _mtp = null;
            _next_mem = null;
            _treatmentFactor = 0;
            _fcpTreatmentFactor = 0;
            _fcTreatmentFactor = 0;
            _fc = 0;
            _fcp = 0;
            _fAreaReqTriage = 0;
            _isChord = false;

        }
        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info">Serialization information used to complete the deserialization</param>
        /// <param name="context">Streaming context used to complete the deserialization</param>
        public JntMem(SerializationInfo info, StreamingContext context)
        {
            // Runs instead of Initialize, so fields that were not stored keep the runtime defaults
            // of zero, false and null.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Copies the properties from another instance into this instance.
        /// </summary>
        /// <param name="from">The instance from which to copy the values to this instance</param>
        public virtual void Copy(JntMem from)
        {
            if (from == null || this == from)
                return;
            _fDepth = from._fDepth;
            _fThick = from._fThick;
            _bWet = from._bWet;
            _iLumber_index = from._iLumber_index;
            _iMember_type = from._iMember_type;
            _fAngle = from._fAngle;
            // Copies into this instance's own outlines, so the two instances never share a polygon
            // after a copy.
            reduced_member_poly.Copy(from.reduced_member_poly);
            full_member_poly.Copy(from.full_member_poly);
            // The member reference and the next link are shared with the source, not duplicated.
            _mtp = from._mtp;
            _next_mem = from._next_mem;
            _treatmentFactor = from._treatmentFactor;
            _fcpTreatmentFactor = from._fcpTreatmentFactor;
            _fcTreatmentFactor = from._fcTreatmentFactor;
            _fc = from._fc;
            _fcp = from._fcp;
            _fAreaReqTriage = from._fAreaReqTriage;
            _isChord = from._isChord;
        }
        /// <summary>
        /// Makes a deep copy of this instance which ensures no subordinate object are the same as those in the original instance.
        /// </summary>
        /// <returns>A non-shallow	 copy of this instance</returns>
        public virtual Object Clone()
        {
            // MemberwiseClone shares the member reference and the next link; only the two outlines
            // get new instances.
            JntMem v = this.MemberwiseClone() as JntMem;
            v._reduced_member_poly = this.reduced_member_poly.Clone() as Polygon2D;
            v._full_member_poly = this.full_member_poly.Clone() as Polygon2D;
            //_mtp is intentionally not cloned.
            return v;
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Serializes the data from the current instance into the provided SerializationInfo.
        /// </summary>
        /// <param name="info">SerializationInfo used to store data during serialization</param>
        /// <param name="context">StreamingContext used to guide the serialization actions</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Empty outlines are written as null. This leaves the live object with null fields,
            // which the lazy properties refill on the next read.
            if (_reduced_member_poly != null && ((Polygon2D)_reduced_member_poly).Count == 0)
            {
                // don't serialize empty polygons
                _reduced_member_poly = null;
            }
            if (_full_member_poly != null && ((Polygon2D)_full_member_poly).Count == 0)
            {
                // don't serialize empty polygons
                _full_member_poly = null;
            }
            // The member reference is removed only while the helper runs and is put back right
            // after, so this object keeps it.
            Member tmp = _mtp;
            // Once a slot is reserved in the cross-stream collection, the member is written there
            // and this field is written as null, so it is not stored twice.
            if (mtpSerializationLocation != null)
            {
                //If we're marked for cross streamed serialization we might not initialize the default constructor to these field
                _mtp = null;
            }


            SerializationHelper.GetFieldData(this, info, context);
            _mtp = tmp;
            // Clearing the slot here means each serialization pass must call
            // SetupCrossStreamSerializationCollection again before GetObjectData.
            mtpSerializationLocation = null;
        }
        #endregion

        /// <summary>
        /// Index of the member in the cross-stream collection. It is non-null only between the
        /// setup call and the next serialization, or between deserialization and
        /// RepopulateCrossStreamReferences.
        /// </summary>
        private int? mtpSerializationLocation;

        /// <summary>
        /// Sets up a collection by which this object should have objects serialized
        /// </summary>
        /// <param name="data">The collection to be serialized</param>
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
            // The null check on the slot keeps a repeated setup call from adding the same member
            // twice.
            if (_mtp != null && mtpSerializationLocation == null)
            {
                mtpSerializationLocation = data.Add(_mtp);
            }
        }

        /// <summary>
        /// Re-populates the cross stream referneces for this object
        /// </summary>
        /// <param name="data">The collection of objects which are deserialized</param>
        public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
        {
            if (mtpSerializationLocation != null)
            {
                // The "as" cast leaves the member null if the stored object at that index is not a
                // Member.
                _mtp = data.GetAt((int)mtpSerializationLocation) as Member;
                mtpSerializationLocation = null;
            }
        }
    }
}
