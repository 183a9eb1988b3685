/*
 * Holds the design data for one member end at one joint: links to zero or more engineering
 * members, lists of forces and mirrored forces, plate results, shear lines, 40 connection entries
 * and a set of saved force values. Callers get a ready instance from NewInstance, which pairs the
 * private constructor with Initialize; the serialization constructor fills fields through
 * SerializationHelper instead. Copy overwrites an existing instance from another, and Clone builds
 * a new one. GetObjectData drops empty lists, and also both force lists when CommonForces is set,
 * from the stream. The list properties create an empty list on first read whenever their field is
 * null.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Geometry;
using LormeNix.Analogs.Analysis;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Units;

namespace LormeNix.DesignData
{
    /// <summary>This classs is used to manage all the data for one joint's
    /// one member end.  It contains links to 0 or more design results
    /// from the per member design analysis and also contains the results
    /// of the per joint design.</summary>
	[Serializable()]
	public sealed class PJointMember: System.ICloneable, ISerializable, IDeserializationCallback
	{
        #region Public Static Methods

        /// <summary>
        /// Use this rather than the private constructor. The constructor leaves every field at its
        /// default, and Initialize is what allocates the lists, the 43-entry failure array and the
        /// 40 connection members.
        /// </summary>
        public static PJointMember NewInstance()
        {
            PJointMember member = new PJointMember();
            member.Initialize();
            return member;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Can be called again on a live object to empty it. Each call assigns new lists and
        /// arrays, so references handed out earlier keep the old contents.
        /// </summary>
        public void Initialize()
        {
            _pJntmem = null;

            _iNoOfEng = 0;
            _pEngmem = new ExtendedList<EngrMember>();

            _bToJoint = false;
            _pJtypeMbr = null;
            _iOpposite_Jnt = 0;
            _forces = new ExtendedList<Forces>();
            _pMirForces = null;

            _faxial = 0;
            _fshear = 0;
            _fmoment = 0;
            _fstress = 0;
            _plateFailure = 0;
            // Copy works over this length, so a PJointMember copied into this one needs an array
            // at least 43 long.
            _plateFailValues = new float[43];
            _iLoadcase = 0;
            _iMetalLdCase = 0;
            _fPerc_force = 0;
            _fMin_bite = 0;
            _fArea_req = 0;
            _fArea_act = 0;
            _fSteel_req = 0;
            _fSteel_act = 0;

            _fShearLines = new ExtendedList<ShearLine>();
            // Each slot gets its own default ConnectMember, so the Copy and Clone loops below find
            // an object in every entry after Initialize.
            _con_member = new ConnectMember[40];
            for (var i = 0; i < _con_member.Length; i++)
            {
                _con_member[i] = ConnectMember.DefaultInstance();
            }

            _iType = MbrType.NONE_MBR;
            _nContacts = 0;

            _iSavedLoadcase = 0;
            _fSavedPercForce = 0;
            _fSavedAxial = 0;
            _fSavedShear = 0;
            _fSavedMoment = 0;
            _bCleanMirForces = false;

            _commonForces = false;
        }
        #endregion

        #region Public Constructors
        private PJointMember()
		{}

        /// <summary>
        /// Serialization entry point: fields come from info through SerializationHelper, and
        /// Initialize is not run. Any list field left null is replaced with an empty list by its
        /// property getter on first read.
        /// </summary>
        public PJointMember(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }
	
        /// <summary>
        /// Overwrites this instance from another; a null source or the instance itself leaves it
        /// unchanged. Joint links, scalars and the mirrored-forces list are assigned, so both
        /// instances then point at the same objects. Engineering members, forces, shear lines,
        /// failure values and connection members are copied into this instance's own containers.
        /// </summary>
        public void Copy(PJointMember from)
        {
            if (from == null || this == from)
            {
                return;
            }

            // Note, these values are not copy values.
            pJntmem = from.pJntmem;
            iNoOfEng = from.iNoOfEng;
            bToJoint = from.bToJoint;
            pJtypeMbr = from.pJtypeMbr;
            iOpposite_Jnt = from.iOpposite_Jnt;

            faxial = from.faxial;
            fshear = from.fshear;
            fmoment = from.fmoment;
            fstress = from.fstress;
            plateFailure = from.plateFailure;
            iLoadcase = from.iLoadcase;
            iMetalLdCase = from.iMetalLdCase;
            fPerc_force = from.fPerc_force;
            fMin_bite = from.fMin_bite;
            fArea_req = from.fArea_req;
            fArea_act = from.fArea_act;
            fSteel_req = from.fSteel_req;
            fSteel_act = from.fSteel_act;

            fptGripCenter = from.fptGripCenter;
            iType = from.iType;
            nContacts = from.nContacts;

            iSavedLoadcase = from.iSavedLoadcase;
            fSavedPercForce = from.fSavedPercForce;
            fSavedAxial = from.fSavedAxial;
            fSavedShear = from.fSavedShear;
            fSavedMoment = from.fSavedMoment;
            bCleanMirForces = from.bCleanMirForces;

            pMirForces = from.pMirForces;
            _commonForces = from._commonForces;

            // shallow copy these.
            pEngmem.ShallowCopy(from.pEngmem);
            forces.Copy(from.forces);
            if(from.pMirForces == null)
                pMirForces.Copy(from.pMirForces);

            // Runs over this instance's array length and reads the source at the same positions,
            // so the source array must be at least as long (43 after Initialize).
            for (var i = 0; i < plateFailValues.Length; i++)
            {
                plateFailValues[i] = from.plateFailValues[i];
            }

            fShearLines.Copy(from.fShearLines);
            // Each slot is replaced by the result of the source entry's Copy. The loop uses this
            // array's length, so the source needs at least as many entries (40 after Initialize).
            for (var i = 0; i < con_member.Length; ++i)
            {
                con_member[i] = from.con_member[i].Copy();
            }
        }

        /// <summary>
        /// Starts from a memberwise copy, so joint links and scalars are shared. It then gives the
        /// clone new containers: shallow clones of the engineering member and shear line lists, a
        /// Clone of the forces list, a copied failure array and a new connection array of cloned
        /// entries. The mirrored-forces list is the one list left shared by both instances.
        /// </summary>
        public object Clone()
        {
            var that = (PJointMember)MemberwiseClone();
            that.pEngmem = (ExtendedList<EngrMember>)pEngmem.ShallowClone();
            that.forces = (ExtendedList<Forces>)forces.Clone();
            that.pMirForces = pMirForces;
            that.plateFailValues = (float[])plateFailValues.Clone();
            that.fShearLines = (ExtendedList<ShearLine>)fShearLines.ShallowClone();
            that.con_member = new ConnectMember[con_member.Length];
            for (var i = 0; i < con_member.Length; i++)
            {
                that.con_member[i] = (ConnectMember)con_member[i].Clone();
            }

            return that;
        }
        #endregion

        #region ISerializable Implementation
        /// <summary>
        /// Writes the instance through SerializationHelper after nulling fields to leave out: any
        /// empty list, and the force and mirrored-force lists whenever CommonForces is true. Only
        /// _forces and _pMirForces are put back afterwards; the engineering member and shear line
        /// lists stay null, and their getters turn that into new empty lists on the next read.
        /// Example: with CommonForces true and three forces held, none are written, but the object
        /// still holds all three after the call.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            var tempForces = _forces;
            var tempMirForces = _pMirForces;

            // don't serialize empty lists.
            if (pEngmem != null && pEngmem.Count == 0)
            {
                pEngmem = null;
            }

            // Reads through the property, so a null _forces first becomes an empty list and is
            // then dropped by the Count check.
            if(forces != null && ((forces.Count == 0) || _commonForces))
            {
                forces = null;
            }

            if (_pMirForces != null && ((_pMirForces.Count == 0) || _commonForces))
            {
                _pMirForces = null;
            }

            if (fShearLines != null && fShearLines.Count == 0)
            {
                fShearLines = null;
            }

            SerializationHelper.GetFieldData(this, info, context);

            _forces = tempForces;
            _pMirForces = tempMirForces;
        }
        #endregion

        #region IDeserializationCallback Implementation
        public void OnDeserialization(System.Object sender)
        {
        }
        #endregion

        #region public properties
        /// <summary>
        /// The backing field is marked NonSerialized. When true, GetObjectData leaves both force
        /// lists out of the stream.
        /// </summary>
        public bool CommonForces
        {
            get
            {
                return _commonForces;
            }
            set
            {
                _commonForces = value;
            }
        }
        public JntMem pJntmem
        {
            set
            {
                _pJntmem = value;
            }
            get
            {
                return _pJntmem;
            }
        }
        public int iNoOfEng
        {
            set
            {
                _iNoOfEng = value;
            }
            get
            {
                return _iNoOfEng;
            }
        }
        /// <summary>
        /// Never returns null. A null field, such as the one GetObjectData leaves for an empty
        /// list, is replaced with a new empty list on read, while the setter accepts null as given.
        /// </summary>
        public ExtendedList<EngrMember> pEngmem
        {
            set
            {
                _pEngmem = value;
            }
            get
            {
                if (_pEngmem == null)
                {
                    _pEngmem = new ExtendedList<EngrMember>();
				}
                return _pEngmem;
            }
        }
        public bool bToJoint
        {
            set
            {
                _bToJoint = value;
            }
            get
            {
                return _bToJoint;
            }
        }
        public JTypeMember pJtypeMbr
        {
            set
            {
                _pJtypeMbr = value;
            }
            get
            {
                return _pJtypeMbr;
            }
        }
        public int iOpposite_Jnt
        {
            set
            {
                _iOpposite_Jnt = value;
            }
            get
            {
                return _iOpposite_Jnt;
            }
        }
        public ExtendedList<Forces> forces
        {
            set
            {
                _forces = value;
            }
            get
            {
                if (_forces == null)
                {
                    _forces = new ExtendedList<Forces>();
                }
                return _forces;
            }
        }
        /// <summary>
        /// Reading this creates an empty list when the field is null. Clone and Copy both read it,
        /// so they can allocate one on the source as well.
        /// </summary>
        public ExtendedList<Forces> pMirForces
        {
            set
            {
                _pMirForces = value;
            }
            get
            {
                 if (_pMirForces == null)
                {
                    _pMirForces = new ExtendedList<Forces>();
                }
                return _pMirForces;
            }
        }
        public float faxial
        {
            set
            {
                _faxial = value;
            }
            get
            {
                return _faxial;
            }
        }
        public float fshear
        {
            set
            {
                _fshear = value;
            }
            get
            {
                return _fshear;
            }
        }
        public float fmoment
        {
            set
            {
                _fmoment = value;
            }
            get
            {
                return _fmoment;
            }
        }
        public float fstress
        {
            set
            {
                _fstress = value;
            }
            get
            {
                return _fstress;
            }
        }
        public long plateFailure
        {
            set
            {
                _plateFailure = value;
            }
            get
            {
                return _plateFailure;
            }
        }
        public float[] plateFailValues
        {
            set
            {
                _plateFailValues = value;
            }
            get
            {
                return _plateFailValues;
            }
        }
        public int iLoadcase
        {
            set
            {
                _iLoadcase = value;
            }
            get
            {
                return _iLoadcase;
            }
        }
        public int iMetalLdCase
        {
            set
            {
                _iMetalLdCase = value;
            }
            get
            {
                return _iMetalLdCase;
            }
        }
        public float fPerc_force
        {
            set
            {
                _fPerc_force = value;
            }
            get
            {
                return _fPerc_force;
            }
        }
        public float fMin_bite
        {
            set
            {
                _fMin_bite = value;
            }
            get
            {
                return _fMin_bite;
            }
        }
        public float fArea_req
        {
            set
            {
                _fArea_req = value;
            }
            get
            {
                return _fArea_req;
            }
        }
        public float fArea_act
        {
            set
            {
                _fArea_act = value;
            }
            get
            {
                return _fArea_act;
            }
        }
        public float fSteel_req
        {
            set
            {
                _fSteel_req = value;
            }
            get
            {
                return _fSteel_req;
            }
        }
        public float fSteel_act
        {
            set
            {
                _fSteel_act = value;
            }
            get
            {
                return _fSteel_act;
            }
        }
        /// <summary>
        /// Same rule as the other lists: a null field becomes a new empty list when read.
        /// </summary>
        public ExtendedList<ShearLine> fShearLines
        {
            set
            {
                _fShearLines = value;
            }
            get
            {
                if (_fShearLines == null)
                {
                    _fShearLines = new ExtendedList<ShearLine>();
                }
                return _fShearLines;
            }
        }
        public Point2D fptGripCenter
        {
            set
            {
                _fptGripCenter = value;
            }
            get
            {
                return _fptGripCenter;
            }
        }
        public ConnectMember[] con_member
        {
            set
            {
                _con_member = value;
            }
            get
            {
                return _con_member;
            }
        }
        public MbrType iType
        {
            set
            {
                _iType = value;
            }
            get
            {
                return _iType;
            }
        }
        public int nContacts
        {
            set
            {
                _nContacts = value;
            }
            get
            {
                return _nContacts;
            }
        }
        public int iSavedLoadcase
        {
            set
            {
                _iSavedLoadcase = value;
            }
            get
            {
                return _iSavedLoadcase;
            }
        }

        public float fSavedPercForce
        {
            set
            {
                _fSavedPercForce = value;
            }
            get
            {
                return _fSavedPercForce;
            }
        }

        public float fSavedAxial
        {
            set
            {
                _fSavedAxial = value;
            }
            get
            {
                return _fSavedAxial;
            }
        }

        public float fSavedShear
        {
            set
            {
                _fSavedShear = value;
            }
            get
            {
                return _fSavedShear;
            }
        }

        public float fSavedMoment
        {
            set
            {
                _fSavedMoment = value;
            }
            get
            {
                return _fSavedMoment;
            }
        }

        public bool bCleanMirForces
        {
            set
            {
                _bCleanMirForces = value;
            }
            get
            {
                return _bCleanMirForces;
            }
        }

        /// <summary>
        /// Backing fields for the properties above. Initialize sets all of them except
        /// _fptGripCenter, and the private constructor alone leaves them at the language defaults.
        /// </summary>
        JntMem _pJntmem;
		int _iNoOfEng;
        ExtendedList<EngrMember> _pEngmem;
		bool _bToJoint;
        JTypeMember _pJtypeMbr;
		int _iOpposite_Jnt;
        ExtendedList<Forces> _forces;
        ExtendedList<Forces> _pMirForces;
		float _faxial;
		float _fshear;
		float _fmoment;
		float _fstress;
		long _plateFailure;
		float[] _plateFailValues;
		int _iLoadcase;
		int _iMetalLdCase;
		float _fPerc_force;
		float _fMin_bite;
		float _fArea_req;
		float _fArea_act;
		float _fSteel_req;
		float _fSteel_act;
		ExtendedList<ShearLine> _fShearLines;
		Point2D _fptGripCenter;
		ConnectMember[] _con_member;
		[NonSerialized] bool _commonForces;
		MbrType _iType;
		int _nContacts;
		int _iSavedLoadcase;
		float _fSavedPercForce;
		float _fSavedAxial;
		float _fSavedShear;
		float _fSavedMoment;
		bool _bCleanMirForces;
        #endregion
    }
}
